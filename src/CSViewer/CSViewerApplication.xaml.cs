using System.Windows;

namespace CSViewer
{
    /// <summary>
    /// Opens the main window and saves the user's settings on exit.
    /// </summary>
    internal sealed partial class CSViewerApplication : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindow().Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            AppSettings.GetInstance().Save();
            base.OnExit(e);
        }
    }
}
