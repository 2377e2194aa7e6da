// Stand-in for WPF's System.Windows.Data.IMultiValueConverter at run time under Mono: the interface that converters
// of several bound values implement, so that such converters load and can be called.
using System.Globalization;

namespace System.Windows.Data
{
    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }
}
