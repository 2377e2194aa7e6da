/*
 * Converts an Excel width for Revit by multiplying it by ECellWidthCoef and lengthKoefForOriginW,
 * so the result is proportional and 0 maps to 0.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader.Servises;
using CoefficientsConstants = BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter.CoefficientsConstants;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class LenghtToRevitConverterv1 : IValueProvider<double, double>
    {
        public double Provide(double x)
        {
            return x * CoefficientsConstants.ECellWidthCoef * CoefficientsConstants.lengthKoefForOriginW;
        }
    }
}
