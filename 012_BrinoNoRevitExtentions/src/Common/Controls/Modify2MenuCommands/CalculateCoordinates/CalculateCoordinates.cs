using System.Globalization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.UnitUtilities;

namespace BrinoNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateCoordinates
{
    /// <summary>
    /// Tells the coordinates of an element's location point, or of the start, middle or end of its
    /// location curve, in millimetres.
    /// </summary>
    public class CalculateCoordinates
    {
        private readonly UIApplication _uiApp;

        public CalculateCoordinates(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// The project elevation of the floor the element stands on: its level's, else its own
        /// height.
        /// </summary>
        public double CalculateProjectElevation(Element element)
        {
            return LevelUtils.Level(element)?.ProjectElevation ?? (element.Location as LocationPoint)?.Point.Z ?? 0d;
        }

        /// <summary>
        /// "X=..; Y=..; Z=.." in millimetres; null for an element without a location point or curve.
        /// </summary>
        public string CalculateCoordinatess(Element element, CurveCalculationtype type)
        {
            XYZ point = null;
            if (element.Location is LocationPoint locationPoint)
            {
                point = locationPoint.Point;
            }
            else if (element.Location is LocationCurve locationCurve)
            {
                Curve curve = locationCurve.Curve;
                point = type == CurveCalculationtype.Type11 || type == CurveCalculationtype.Type21 ? curve.GetEndPoint(0)
                    : type == CurveCalculationtype.Type13 || type == CurveCalculationtype.Type23 ? curve.GetEndPoint(1)
                    : curve.Evaluate(0.5, true);
            }
            if (point == null)
                return null;
            if (type == CurveCalculationtype.Type11 || type == CurveCalculationtype.Type12 || type == CurveCalculationtype.Type13)
                point = _uiApp.ActiveUIDocument.Document.ActiveProjectLocation.GetTotalTransform().Inverse.OfPoint(point);
            return string.Format(CultureInfo.InvariantCulture, "X={0:0.#}; Y={1:0.#}; Z={2:0.#}",
                MyUnit.ConvertFromInternalUnitsToMillimeters(point.X),
                MyUnit.ConvertFromInternalUnitsToMillimeters(point.Y),
                MyUnit.ConvertFromInternalUnitsToMillimeters(point.Z));
        }
    }
}
