/*
 * Value converter that takes a DataGridCell, reads the ParamInfo from its column header and the
 * IBimElement from its DataContext, and returns the provider's value for the element's E after the
 * ParamInfo's from-API conversion. Any missing piece or exception yields null; ConvertBack passes
 * the value through unchanged.
 */
using System.Windows.Data;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimCore.ExtensionMethods;
using System;
using System.Windows.Controls;
using BrinoNo.BimCore.Models.BimElement;

namespace BrinoNo.BimTreeCore.Converters
{
    public class ParamInfoConverterCellBased : IValueConverter
    {
        /// <summary>
        /// Overwritten on every Convert call, so it holds only the last cell seen.
        /// </summary>
        private DataGridCell _dataGridCell;
        public object Convert(object value,
            Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            try
            {
                _dataGridCell = value as DataGridCell;
                if (_dataGridCell != null)
                {
                    ParamInfo pInfo = _dataGridCell.Column.Header as ParamInfo;
                    if (pInfo != null)
                    {
                        IBimElement bimElement = _dataGridCell.DataContext as IBimElement;
                        if (bimElement != null)
                        {
                            // Reads through the ParamInfo's provider rather than the element
                            // indexer that ParamInfoConverter uses.
                            object propVlue = pInfo.ParameterProvider.Provide(bimElement.E);
                            var converter = pInfo.ValueConverterFromApi;
                            object convertedPropValue = converter.Convert(propVlue, true);
                            return convertedPropValue;
                        }
                    }
                }
            }
            catch { }
            return null;
        }
        public object ConvertBack(object value,
            Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
