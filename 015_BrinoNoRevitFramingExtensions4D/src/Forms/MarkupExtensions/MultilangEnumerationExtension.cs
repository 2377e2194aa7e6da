using System;
using System.Linq;
using System.Windows.Markup;
using BrinoNo.Revit.Extentions.Common.Enums;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    /// <summary>
    /// Lists the members of an enum in XAML, each with its description in the language in use.
    /// </summary>
    public class MultilangEnumerationExtension : MarkupExtension
    {
        private readonly Type _enumType;

        public MultilangEnumerationExtension(Type enumType)
        {
            _enumType = enumType;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Enum.GetValues(_enumType).Cast<Enum>()
                .Select(x => new EnumerationMember { Value = x, Description = x.GetLocalizationKeyDescription() })
                .ToArray();
        }

        public class EnumerationMember
        {
            public string Description { get; set; }

            public object Value { get; set; }
        }
    }
}
