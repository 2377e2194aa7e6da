// Stand-in for a Revit legend component: an element of a legend view that draws an element type (LEGEND_COMPONENT) in a chosen view direction (LEGEND_COMPONENT_VIEW). Revit gives it no class of its own; code reads it as an Element.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    internal class LegendComponent : Element
    {
        internal LegendComponent() { SetCategoryInternal(BuiltInCategory.OST_LegendComponents); }

        /// <summary>
        /// A rectangle around the insertion point: LEGEND_COMPONENT_LENGTH wide (3 feet without
        /// it) and, in plan, the drawn type's "Width" (its wall thickness) high.
        /// </summary>
        internal override IList<GeometryObject> BuildGeometry(Options options)
        {
            double length = get_Parameter(BuiltInParameter.LEGEND_COMPONENT_LENGTH)?.AsDouble() ?? 0d;
            Element type = Document?.GetElement(get_Parameter(BuiltInParameter.LEGEND_COMPONENT)?.AsElementId() ?? ElementId.InvalidElementId);
            double depth = type?.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM)?.AsDouble() ?? type?.LookupParameter("Width")?.AsDouble() ?? 1d;
            return PointElementGeometry.Rectangle(Location, length > 0 ? length : 3d, depth > 0 ? depth : 1d, GeometryObjects);
        }
    }
}
