/*
 * XAML-usable converter that reports whether the parameter of a NumberingPart<ParamInfo> stores
 * integers. Non-matching values give false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Autodesk.Revit.DB;
using BrinoNo.CommonControls.DTO;
using BrinoNo.BimCore.Models.Parameters;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.UI.Converters
{
    public class IsParameterOfTypeIntegerPartsControlConverter : MarkupExtension, IValueConverter
    {
        public IsParameterOfTypeIntegerPartsControlConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is NumberingPart<ParamInfo> numberingPartItem)
                {
                    // A null Parameter throws inside the try, and the catch turns that into false
                    // instead of failing the binding.
                    return numberingPartItem.Parameter.ParamStorageType == StorageType.Integer;
                }
            }
            catch
            {
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is unsupported, so bind this converter one way only.
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
