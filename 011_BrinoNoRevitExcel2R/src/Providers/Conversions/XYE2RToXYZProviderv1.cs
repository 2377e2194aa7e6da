/*
 * Turns a sheet-grid point into a Revit point on the Z = 0 plane by passing X through the injected
 * length converter and Y through the injected height converter.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using Autodesk.Revit.DB;


namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class XYE2RToXYZProviderv1 : IValueProvider<XYE2R, XYZ>
    {
        private DocumentContainer _docH;
        /// <summary>
        /// No unit conversion happens here beyond these two converters; whichever ones are injected
        /// decide the output units and scale.
        /// </summary>
        private IValueProvider<double, double> _lenghtConverter;
        private IValueProvider<double, double> _heightConverter;

        public XYE2RToXYZProviderv1(DocumentContainer docH,
                                  IValueProvider<double, double> lenghtConverter,
                                  IValueProvider<double, double> heightConverter)
        {
            _docH = docH;
            _lenghtConverter = lenghtConverter;
            _heightConverter = heightConverter;
        }
        public XYZ Provide(XYE2R xy)
        {
            var x = _lenghtConverter.Provide(xy.X);
            var y = _heightConverter.Provide(xy.Y);
            var point = new XYZ(x, y, 0);

            return point;
        }
    }
}
