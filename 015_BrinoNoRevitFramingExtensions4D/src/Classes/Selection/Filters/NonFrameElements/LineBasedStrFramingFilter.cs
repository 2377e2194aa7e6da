/*
 * A selection filter that lets the user pick only structural framing family instances with a line
 * as their location, and refuses every picked reference such as a face or an edge.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Geometry;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
    /// <summary>
    /// Lets the user pick only structural framing placed along a line.
    /// </summary>
    public class LineBasedStrFramingFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            // An element without a category makes this comparison false, so it is refused.
            return element is FamilyInstance && element.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming
                && element.GetLocationCurveLine() != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
