using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Morph.CSContracts.Util {
    internal static class WpfUtil {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int index, int value);

        #region Grid

        public static void AddGridColumns(Grid grid, params GridLength[] widths) {
            foreach (GridLength width in widths) {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
            }
        }

        public static void AddGridRow(Grid grid, GridLength height, string sharedSizeGroup) {
            grid.RowDefinitions.Add(new RowDefinition { Height = height, SharedSizeGroup = sharedSizeGroup });
        }

        public static void AddToGrid(UIElement element, Grid grid, int column, int row, int columnSpan = 1, int rowSpan = 1) {
            Grid.SetColumn(element, column);
            Grid.SetRow(element, row);
            Grid.SetColumnSpan(element, columnSpan);
            Grid.SetRowSpan(element, rowSpan);
            grid.Children.Add(element);
        }

        #endregion
        #region Controls

        /// <summary>
        /// Visible when true, Collapsed when false.
        /// </summary>
        public static void SetVisibility(bool visible, params UIElement[] elements) {
            foreach (UIElement element in elements) {
                element.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public static void EnableControls(bool enabled, params UIElement[] elements) {
            foreach (UIElement element in elements) {
                element.IsEnabled = enabled;
            }
        }

        public static bool IsDesignMode() => DesignerProperties.GetIsInDesignMode(new DependencyObject());

        public static void RemoveWindowMinimizeButton(Window window) => RemoveWindowStyle(window, WS_MINIMIZEBOX);

        public static void RemoveWindowMaximizeButton(Window window) => RemoveWindowStyle(window, WS_MAXIMIZEBOX);

        private static void RemoveWindowStyle(Window window, int style) {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~style);
        }

        /// <summary>
        /// Sorts the items by the property; a null direction clears the sort.
        /// </summary>
        public static void SortItemsControl(ItemsControl control, string propertyName, ListSortDirection? direction) {
            control.Items.SortDescriptions.Clear();
            if (direction.HasValue) {
                control.Items.SortDescriptions.Add(new SortDescription(propertyName, direction.Value));
            }
        }

        #endregion
        #region Tree

        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++) {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found) {
                    yield return found;
                }
                foreach (T descendant in FindVisualChildren<T>(child)) {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// The nearest ancestor of type T (visual parents, logical ones for content elements), or null.
        /// </summary>
        public static T FindParentByType<T>(this DependencyObject element) where T : DependencyObject {
            DependencyObject parent = element;
            do {
                parent = parent is Visual || parent is Visual3D ? VisualTreeHelper.GetParent(parent) : LogicalTreeHelper.GetParent(parent);
            } while (parent != null && !(parent is T));
            return (T)parent;
        }

        /// <summary>
        /// The element that the point (relative to the reference) hits, or null.
        /// </summary>
        public static DependencyObject ObjectFromPoint(Visual reference, Point point) => VisualTreeHelper.HitTest(reference, point)?.VisualHit;

        /// <summary>
        /// The binding expression on the path inside the container of the item, or null when the
        /// item has no container or nothing there binds to the path.
        /// </summary>
        public static BindingExpression FindItemControl(ItemsControl control, object item, string path, bool ignoreCase) =>
            FindBinding(control.ItemContainerGenerator.ContainerFromItem(item), path, ignoreCase);

        public static BindingExpression FindItemControl(ItemsControl control, int index, string path, bool ignoreCase) =>
            FindBinding(control.ItemContainerGenerator.ContainerFromIndex(index), path, ignoreCase);

        private static BindingExpression FindBinding(DependencyObject element, string path, bool ignoreCase) {
            if (element == null) {
                return null;
            }
            LocalValueEnumerator values = element.GetLocalValueEnumerator();
            while (values.MoveNext()) {
                if (values.Current.Value is BindingExpression binding
                    && string.Equals(binding.ParentBinding.Path?.Path, path, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) {
                    return binding;
                }
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++) {
                BindingExpression found = FindBinding(VisualTreeHelper.GetChild(element, i), path, ignoreCase);
                if (found != null) {
                    return found;
                }
            }
            return null;
        }

        #endregion
    }
}
