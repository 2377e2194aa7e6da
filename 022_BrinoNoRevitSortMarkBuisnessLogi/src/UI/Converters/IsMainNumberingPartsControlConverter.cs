/*
 * WPF converter, usable inline in XAML as a markup extension, that turns a
 * NumberingPart<ParamInfo> into a boolean telling whether it is the main calculated part. Any
 * other value, or an exception, gives false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using BrinoNo.CommonControls.DTO;
using BrinoNo.BimCore.Models.Parameters;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.UI.Converters
{
    public class IsMainNumberingPartsControlConverter : MarkupExtension, IValueConverter
    {
        public IsMainNumberingPartsControlConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is NumberingPart<ParamInfo> numberingPartItem)
                {
                    return numberingPartItem.IsMainCalculatedPart;
                }
            }
            catch
            {
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings work, because converting back always throws.
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance itself lets XAML use the converter inline without declaring a
            // resource.
            return this;
        }
    }
}
