/*
 * Operators for combining filters, each carrying a localization key and a default label.
 */
using Ac.Mui;
using BrinoNo.Revit.WPFStyles.Attributes;

namespace BrinoNo.Common.Filtering.Model
{
    public enum FilterBooleanOperation
    {
        [LocalizationKeyAttribute("labelAnd", "And.", "")]
        And = 0,
        [LocalizationKeyAttribute("labelOr", "Or.", "")]
        Or = 1
    }
}
