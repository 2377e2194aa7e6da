/*
 * Converts an Excel height for Revit by multiplying it by two shared coefficients, ECellHeightCoef
 * and lengthKoefForOriginH; the mapping is linear, so doubling a height doubles the result.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader.Servises;
using CoefficientsConstants = BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter.CoefficientsConstants;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class HeightToRevitConverter : IValueProvider<double, double>
    {
        public double Provide(double y)
        {
            return y * CoefficientsConstants.ECellHeightCoef * CoefficientsConstants.lengthKoefForOriginH;
        }
    }


}
