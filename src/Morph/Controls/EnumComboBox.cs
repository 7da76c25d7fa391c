using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Morph.CSContracts.Util;

namespace Morph.Controls
{
    /// <summary>
    /// Combo box listing the values of an enum by their descriptions; SelectedValue is the enum
    /// value.
    /// </summary>
    internal sealed class EnumComboBox : ComboBox
    {
        public EnumComboBox()
        {
            DisplayMemberPath = "Value";
            SelectedValuePath = "Key";
        }

        /// <summary>
        /// Fills the list with every value of the value's enum and selects the value.
        /// </summary>
        public void Initialize(Enum value)
        {
            ItemsSource = Enum.GetValues(value.GetType()).Cast<Enum>()
                .Select(v => new KeyValuePair<Enum, string>(v, EnumUtil.GetEnumDescription(v))).ToList();
            SelectedValue = value;
        }

        /// <summary>
        /// The selected value; the enum's default when none is selected.
        /// </summary>
        public T SelectedEnumValue<T>()
        {
            return SelectedValue is T value ? value : default(T);
        }
    }
}
