using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Morph.Controls
{
    /// <summary>
    /// Button showing the image of Source. The program's buttons without an image are the buttons
    /// that open the file of a path box, so they show that as text.
    /// </summary>
    internal sealed class ImageButton : Button
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource),
            typeof(ImageButton), new PropertyMetadata(null, (d, e) => ((ImageButton)d).ShowSource()));

        public ImageButton()
        {
            MinWidth = 22d;
            ShowSource();
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private void ShowSource()
        {
            Content = Source == null ? (object)"Open" : new Image { Source = Source, Width = 16d, Height = 16d };
        }
    }
}
