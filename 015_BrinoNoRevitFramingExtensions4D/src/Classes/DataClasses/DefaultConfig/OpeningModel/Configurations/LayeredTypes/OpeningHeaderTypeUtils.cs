/*
 * Turns an enum value into the text shown for it.
 */
using System;
using System.ComponentModel;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public static class OpeningHeaderTypeUtils
    {
        /// <summary>
        /// The description an enum member carries, else its name.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            // A combined or undefined value names no field, so GetField yields null and its
            // ToString text, such as "3", is returned.
            var field = value.GetType().GetField(value.ToString());
            var description = field == null ? null : Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
            return description?.Description ?? value.ToString();
        }
    }
}
