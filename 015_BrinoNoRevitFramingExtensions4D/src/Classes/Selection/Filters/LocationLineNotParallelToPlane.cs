using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Geometry;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets the user pick only elements whose location line meets the plane somewhere, i.e. does
    /// not run parallel to it.
    /// </summary>
    public class LocationLineNotParallelToPlane : ISelectionFilter
    {
        private readonly Plane _plane;

        public LocationLineNotParallelToPlane(Plane plane)
        {
            _plane = plane;
        }

        public bool AllowElement(Element element)
        {
            XYZ direction = element.GetLocationCurveLine()?.Direction;
            return direction != null && System.Math.Abs(direction.DotProduct(_plane.Normal)) > 1.0e-9;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
