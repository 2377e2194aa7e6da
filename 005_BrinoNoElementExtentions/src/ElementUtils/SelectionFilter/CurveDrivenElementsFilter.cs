using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick only elements driven by a curve (walls, beams, grids, lines...).
    /// </summary>
    public class CurveDrivenElementsFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            return element?.Location is LocationCurve || element is Grid;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
