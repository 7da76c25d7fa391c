using System.Windows.Controls;
using System.Windows.Media;

namespace App.Ui
{
    /// <summary>
    /// Multi-select list of ItemPickerPanel's entries, showing each entry's name with the fallback
    /// for an empty name applied.
    /// </summary>
    internal sealed class ItemListBox : ListBox
    {
        public ItemListBox()
        {
            SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            DisplayMemberPath = "Item2";
        }

        public Brush GetBorderColor()
        {
            return BorderBrush;
        }

        public void SetBorderColor(Brush brush)
        {
            BorderBrush = brush;
        }
    }
}
