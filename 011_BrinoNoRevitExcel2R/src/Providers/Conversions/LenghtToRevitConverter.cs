/*
 * Converts an Excel width to feet with a linear formula divided by 304.8 (mm per foot); for x = 10
 * that is 21.2984 / 304.8, about 0.0699 ft.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader.Servises;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class LenghtToRevitConverter : IValueProvider<double, double>
    {
        public double Provide(double x)
        {
            // Zero, within tolerance, stays 0 instead of taking the formula's offset of about
            // 0.0046 ft.
            if (DoubleUtilities.IsDoublesEqual(x,0))
            {
                return 0;
            }
            else
            {


                var length = 1.9898 * x + 1.4004;
                var length2 = length / 304.8;


                return length2;
            }
        }
    }
}
