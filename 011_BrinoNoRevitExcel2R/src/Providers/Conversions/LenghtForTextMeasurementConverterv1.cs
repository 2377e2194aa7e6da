/*
 * Scales a length by the shared coefficient ECellWidthPreviewCoef; the result is proportional to
 * the input, so 0 stays 0.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader.Servises;
using CoefficientsConstants = BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter.CoefficientsConstants;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class LenghtForTextMeasurementConverterv1 : IValueProvider<double, double>
    {
        public double Provide(double x)
        {
            return x * CoefficientsConstants.ECellWidthPreviewCoef;
        }
    }
}
