using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrinoNo.Revit.WPFStyles.Attributes;

namespace BrinoNo.Revit.Extentions.Common.Enums
{
    /// <summary>
    /// Enum values shown to the user by their localized description (LocalizationKeyAttribute,
    /// else the member name).
    /// </summary>
    public static class EnumUtils
    {
        public static string GetLocalizationKeyDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            LocalizationKeyAttribute attribute = field?.GetCustomAttributes(typeof(LocalizationKeyAttribute), false).OfType<LocalizationKeyAttribute>().FirstOrDefault();
            return attribute != null ? attribute.Text : value.ToString();
        }

        /// <summary>
        /// Lists the members of the enum type in the combo box; SelectedValue is the member and
        /// the text is its description.
        /// </summary>
        public static void SetDataSourceForCombobox(this ComboBox comboBox, Type enumType)
        {
            List<KeyValuePair<Enum, string>> items = Enum.GetValues(enumType).Cast<Enum>()
                .Select(x => new KeyValuePair<Enum, string>(x, x.GetLocalizationKeyDescription())).ToList();
            comboBox.DataSource = null;
            comboBox.DisplayMember = "Value";
            comboBox.ValueMember = "Key";
            comboBox.DataSource = items;
        }
    }
}
