/*
 * Multiplies a height by ECellHeightCoef and then by lengthKoefForOriginH; as a pure product it
 * maps 0 to 0 and keeps the proportions between rows.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader.Servises;
using CoefficientsConstants = BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter.CoefficientsConstants;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class HeightToRevitConverterv1 : IValueProvider<double, double>
    {
        public double Provide(double y)
        {
            return y * CoefficientsConstants.ECellHeightCoef * CoefficientsConstants.lengthKoefForOriginH;
        }
    }


}
