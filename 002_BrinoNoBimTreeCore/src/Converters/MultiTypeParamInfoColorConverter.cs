/*
 * Multi-value converter that picks a background brush for a grid cell from the kind of parameter
 * it shows. values[0] is either a ParamInfo, which is coloured by its Source alone, or a
 * DataGridCell, whose ParamInfo comes from the column. For a cell, values[1] must be the row's
 * display model: grouping columns, then parameters missing on the element, then Source decide the
 * brush. Inputs that fit none of these get the instance brush, and any exception returns false.
 * ProvideValue returns the instance itself, so XAML can use it inline.
 */
using BrinoNo.BimCore.ExtensionMethods;
using BrinoNo.BimCore.Models.Parameters;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Markup;
namespace BrinoNo.BimTreeCore.Converters
{
    public class MultiTypeParamInfoColorConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Brushes are created once per converter instance and returned by reference, so every cell
        /// coloured by one instance shares the same brush objects.
        /// </summary>
        private SolidColorBrush _groupingParameter = new SolidColorBrush(Color.FromArgb(255, 255, 255, 128));
        private SolidColorBrush _noParameter = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));
        private SolidColorBrush _instanceParameter = new SolidColorBrush(Colors.White);
        private SolidColorBrush _instanceReadOnlyParameter = new SolidColorBrush(Colors.AliceBlue);
        private SolidColorBrush _typeParameter = new SolidColorBrush(Colors.LightGray);
        private SolidColorBrush _sharedParameter = new SolidColorBrush(Color.FromArgb(255, 155, 211, 221));
        private SolidColorBrush _typeSharedParameter = new SolidColorBrush(Color.FromArgb(255, 80, 180, 200));
        private SolidColorBrush _familyParameter = new SolidColorBrush(Color.FromArgb(255, 180, 130, 70));
        private SolidColorBrush _familySharedParameter = new SolidColorBrush(Color.FromArgb(255, 60, 160, 180));

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // An empty values array throws here, and the catch returns false instead of a
                // brush.
                if (values[0] is ParamInfo)
                    return ColorByParamInfo(values[0] as ParamInfo);

                if (values[0] is DataGridCell)
                {
                    DataGridCell c = values[0] as DataGridCell;
                    if (c != null&& c.Column!=null)
                    {
                        ParamInfo pi = c.Column.Header as ParamInfo;
                        // When the header is not a ParamInfo, the ParamInfo is taken from the
                        // bound column's Binding ConverterParameter, which the text column factory
                        // sets to the same ParamInfo.
                        if ((pi is null) && c.Column is DataGridBoundColumn dgBoundColumn)
                        {
                            
                            System.Windows.Data.Binding sb = dgBoundColumn.Binding as System.Windows.Data.Binding;
                            if (sb != null)
                            {
                                pi = sb.ConverterParameter as ParamInfo;
                            }

                        }
                        if(pi!=null)
                        {
                            // If values[1] is not this display model, or the model yields no
                            // element, control falls through to the instance brush.
                            var element = values[1] as Common.Model.DisplayModel<BimCore.Models.BimElement.IBimElement>;
                            var el = element?.AsElementAndDocInstance();
                            if (el != null) // need check for group
                            {
                                // Grouping is tested before the parameter lookup, so a grouping
                                // column gets the grouping brush even when the element lacks the
                                // parameter.
                                if (pi.DisplayGroup == BimCore.Enumerations.DisplayGroupType.Grouping)
                                {
                                    return _groupingParameter;
                                }
                                if (el.GetParameter(pi) is null)
                                {
                                    return _noParameter;
                                }
                                return ColorByParamInfo(pi);

                            }

                        }

                    }

                }
                // Fallback for a ParamInfo-less column, a missing element or an unrecognized
                // values[0].
                return _instanceParameter;

            }
            catch { return false; }
        }
        /// <summary>
        /// Maps ParamInfo.Source to a brush; several Source values share a brush in pairs, for
        /// example Instance and SharedInstance both give the shared brush.
        /// </summary>
        private object ColorByParamInfo(ParamInfo pi)
        {
            try
            {
                switch (pi.Source)
                {
                    case BimCore.Enums.ParameterSource.Instance:
                    case BimCore.Enums.ParameterSource.SharedInstance:
                        return _sharedParameter;
                    case BimCore.Enums.ParameterSource.Type:
                    case BimCore.Enums.ParameterSource.SharedType:
                        return _typeParameter;
                    case BimCore.Enums.ParameterSource.TypeShared:
                    case BimCore.Enums.ParameterSource.TypeParameter:
                        return _typeSharedParameter;

                    case BimCore.Enums.ParameterSource.Shared:
                    case BimCore.Enums.ParameterSource.FamilySharedParameter:
                        return _familySharedParameter;
                    
                    case BimCore.Enums.ParameterSource.Family:
                    case BimCore.Enums.ParameterSource.FamilyParameter:
                        return _familyParameter;
                    // Shared_project has no body of its own and shares the default branch.
                    case BimCore.Enums.ParameterSource.Shared_project:

                    default:
                        // One specific built-in parameter id gets the read-only brush; every other
                        // unmatched source gets the plain instance brush.
                        if ((int)pi.BiP == -1002100)
                        {

                            return _instanceReadOnlyParameter;
                        }
                        return _instanceParameter;
                }
            }
            catch { return false; }
        }
        /// <summary>
        /// Colouring is one-way; any attempt to convert back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {

            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
