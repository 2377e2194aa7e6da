using System;
using Ac.Mui;

namespace BrinoNo.Revit.Excel2R.UI.Converters
{
    /// <summary>
    /// The localisation key and English text an enum member is shown with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumLocalizedAttribute : Attribute
    {
        public string Key { get; }
        public string DefaultText { get; }

        public EnumLocalizedAttribute(string key, string defaultText)
        {
            Key = key;
            DefaultText = defaultText;
        }

        public string Text => Localization.GetString(Key, DefaultText);

        /// <summary>
        /// The localised text of an enum value, or its name when it carries no attribute.
        /// </summary>
        public static string GetText(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (EnumLocalizedAttribute)GetCustomAttribute(field, typeof(EnumLocalizedAttribute));
            return attribute?.Text ?? value.ToString();
        }
    }
}
