/*
 * Scales an Excel height by ECellHeightCoef only, without the extra lengthKoefForOriginH factor
 * that HeightToRevitConverter applies.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader.Servises;
using CoefficientsConstants = BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter.CoefficientsConstants;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class HeightForTextMeasurementConverter : IValueProvider<double, double>
    {
        public double Provide(double y)
        {
          return y * CoefficientsConstants.ECellHeightCoef;
        }
    }


}
