using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace BrinoNo.ElementUtils.GeometryUtils
{
    public static class LocationExtensionUtils
    {
        /// <summary>
        /// The element's location curve as the model has it after regeneration.
        /// </summary>
        public static Curve GetLocationCurveCurveRecalculated(Element element)
        {
            DocumentRefreshUtils.RegenerateDocument(element.Document);
            return (element.Location as LocationCurve)?.Curve;
        }

        /// <summary>
        /// Breaks a pipe at the point; the new piece (from the point to the end) is returned, or
        /// null for an element that cannot be broken.
        /// </summary>
        public static Element SplitElement(Element element, XYZ point)
        {
            if (!(element is Pipe))
            {
                return null;
            }
            return element.Document.GetElement(PlumbingUtils.BreakCurve(element.Document, element.Id, point));
        }
    }
}
