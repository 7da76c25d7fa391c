using System.Windows;

namespace Morph.CSContracts.Configuration {
    internal static class ConfigurationUtil {
        /// <summary>
        /// Puts the window at the saved place and size; an unset one leaves the window as it is.
        /// </summary>
        public static void ReadWindowLocationAndSize(Window window, WindowLocationAndSize w) {
            if (!w.IsSet()) {
                return;
            }
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = w.Left;
            window.Top = w.Top;
            window.Width = w.Width;
            window.Height = w.Height;
        }

        /// <summary>
        /// Stores the window's normal (not minimised or maximised) place and size.
        /// </summary>
        public static void SaveWindowLocationAndSize(Window window, WindowLocationAndSize w) {
            Rect bounds = window.RestoreBounds;
            if (bounds.IsEmpty) {
                return;
            }
            w.Left = bounds.Left;
            w.Top = bounds.Top;
            w.Width = bounds.Width;
            w.Height = bounds.Height;
        }
    }
}
