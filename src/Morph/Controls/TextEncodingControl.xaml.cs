/*
 * An editor for one TextEncoding object, made of a combo box for the encoding type and a code-page
 * button that is shown only for the CodePage type. Assigning TextEncoding loads the combo from the
 * object. Later combo selections and dialog results are written back into that same object, and
 * each write raises PropertyChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Morph.CSContracts;
using Morph.CSContracts.Actions;
using Morph.CSContracts.Util;

namespace Morph.Controls
{
    internal partial class TextEncodingControl
    {
        private TextEncoding _textEncoding;

        public TextEncodingControl()
        {
            InitializeComponent();
        }

        private void ShowProperties()
        {
            // With no object assigned, the controls keep whatever they showed before.
            if (_textEncoding == null)
            {
                return;
            }

            // The handler is detached while the combo is loaded, so loading doesn't write back
            // into the object or raise PropertyChanged.
            cboEncodingType.SelectionChanged -= cboEncodingType_SelectionChanged;
            cboEncodingType.Initialize(_textEncoding.EncodingType);
            cboEncodingType.SelectionChanged += cboEncodingType_SelectionChanged;
            WpfUtil.SetVisibility(_textEncoding.EncodingType == TextEncodingType.CodePage, btnCodePage);
        }

        /// <summary>
        /// The name hides the base Focus, so calls made through a base-typed reference don't reach
        /// this method.
        /// </summary>
        public new void Focus()
        {
            cboEncodingType.Focus();
        }

        private void btnCodePage_Click(object sender, RoutedEventArgs e)
        {
            var codePage = _textEncoding.CodePage;
            // The dialog edits a local copy, and the object changes only when the dialog returns
            // true.
            if (CodePageDialog.ShowCodePageDialog(ref codePage))
            {
                _textEncoding.CodePage = codePage;
                OnPropertyChanged(EventArgs.Empty);
            }
        }

        private void cboEncodingType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The new value is read back from the combo through the EncodingType property.
            _textEncoding.EncodingType = EncodingType;
            WpfUtil.SetVisibility(_textEncoding.EncodingType == TextEncodingType.CodePage, btnCodePage);
            OnPropertyChanged(EventArgs.Empty);
        }

        public event EventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(EventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        public TextEncodingType EncodingType
        {
            get => cboEncodingType.SelectedEnumValue<TextEncodingType>();
            // While the selection handler is attached, this setter can change the selection and so
            // write into the assigned object.
            set => cboEncodingType.SelectedValue = value;
        }

        public TextEncoding TextEncoding
        {
            get => _textEncoding;
            set
            { 
                _textEncoding = value;
                ShowProperties();
            }
        }

        public double ComboBoxWidth
        {
            get => cboEncodingType.Width;
            set => cboEncodingType.Width = value;
        }
    }
}
