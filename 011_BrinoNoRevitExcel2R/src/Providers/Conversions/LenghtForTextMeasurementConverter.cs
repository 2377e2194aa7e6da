/*
 * Scales a length by a fixed factor of 5.5; for example, 10 becomes 55.
 */
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class LenghtForTextMeasurementConverter : IValueProvider<double, double>
    {
        public double Provide(double x)
        {
            return x*5.5;
        }
    }
}
