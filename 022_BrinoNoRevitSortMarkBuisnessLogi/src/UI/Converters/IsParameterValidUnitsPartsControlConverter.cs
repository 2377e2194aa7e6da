/*
 * XAML-usable converter that reports whether the unit type derived from the parameter's DUT of a
 * NumberingPart<ParamInfo> passes MyUnit.IsValidUnitType. Other values or any exception yield
 * false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Autodesk.Revit.DB;
using BrinoNo.CommonControls.DTO;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.BimCore.Models.Parameters;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.UI.Converters
{
    public class IsParameterValidUnitsPartsControlConverter : MarkupExtension, IValueConverter
    {
        public IsParameterValidUnitsPartsControlConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is NumberingPart<ParamInfo> numberingPartItem)
                {
                    // The DUT is first mapped to a unit type by HelperUtilities.UnitTypeEnumerator
                    // and then checked. A failure in either step ends in false through the catch.
                    return MyUnit.IsValidUnitType(HelperUtilities.UnitTypeEnumerator.GetUnitType(numberingPartItem.Parameter.DUT));
                }
            }
            catch
            {
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance itself lets the converter be written inline in XAML.
            return this;
        }
    }
}
