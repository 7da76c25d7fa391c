using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Morph.CSContracts.Util;

namespace App.Ui
{
    /// <summary>
    /// Button showing an icon and a text side by side or stacked. Its template, a Border around the
    /// content, is the "EntryTextBoxTemplate" resource.
    /// </summary>
    internal sealed class EntryTextBox : Button
    {
        private readonly StackPanel _panel;
        private readonly Border _iconBorder;
        private readonly Image _icon;
        private readonly TextBlock _text;
        private double _spacing;

        public EntryTextBox()
        {
            Template = (ControlTemplate)FindResource("EntryTextBoxTemplate");
            _icon = new Image { Width = 16, Height = 16 };
            _iconBorder = new Border { Child = _icon, VerticalAlignment = VerticalAlignment.Center };
            _text = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            _panel = new StackPanel { Orientation = Orientation.Horizontal };
            _panel.Children.Add(_iconBorder);
            _panel.Children.Add(_text);
            Content = _panel;
            // The icon shows only while it has a source, the text only while it is not empty.
            Image = null;
            Text = string.Empty;
        }

        public ImageSource Image
        {
            get { return _icon.Source; }
            set
            {
                _icon.Source = value;
                WpfUtil.SetVisibility(value != null, _iconBorder);
            }
        }

        public string Text
        {
            get { return _text.Text; }
            set
            {
                _text.Text = value;
                WpfUtil.SetVisibility(!string.IsNullOrEmpty(value), _text);
            }
        }

        /// <summary>Icon width.</summary>
        public double IconWidth
        {
            get { return _icon.Width; }
            set { _icon.Width = value; }
        }

        /// <summary>Icon height.</summary>
        public double IconHeight
        {
            get { return _icon.Height; }
            set { _icon.Height = value; }
        }

        /// <summary>Space inside the icon's frame, on every side.</summary>
        public int IconPadding
        {
            get { return (int)_iconBorder.Padding.Left; }
            set { _iconBorder.Padding = new Thickness(value); }
        }

        /// <summary>Space around the icon's frame, on every side.</summary>
        public int IconMargin
        {
            get { return (int)_iconBorder.Margin.Left; }
            set { _iconBorder.Margin = new Thickness(value); }
        }

        /// <summary>Horizontal puts the text right of the icon, Vertical below it.</summary>
        public Orientation Orientation
        {
            get { return _panel.Orientation; }
            set
            {
                _panel.Orientation = value;
                SetTextMargin();
            }
        }

        /// <summary>Gap between the icon and the text.</summary>
        public double Spacing
        {
            get { return _spacing; }
            set
            {
                _spacing = value;
                SetTextMargin();
            }
        }

        private void SetTextMargin()
        {
            _text.Margin = _panel.Orientation == Orientation.Horizontal ? new Thickness(_spacing, 0, 0, 0) : new Thickness(0, _spacing, 0, 0);
            _text.HorizontalAlignment = _panel.Orientation == Orientation.Horizontal ? HorizontalAlignment.Left : HorizontalAlignment.Center;
        }
    }
}
