using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static partial class CollectorUtils
    {
        /// <summary>
        /// The line styles of the document: the projection graphics styles of the Lines
        /// subcategories.
        /// </summary>
        public static List<GraphicsStyle> GetLineStyles(Document document)
        {
            if (document == null) return new List<GraphicsStyle>();
            return new FilteredElementCollector(document).OfClass(typeof(GraphicsStyle)).Cast<GraphicsStyle>()
                .Where(x => x.GraphicsStyleType == GraphicsStyleType.Projection
                    && x.GraphicsStyleCategory?.Parent?.Id == new ElementId(BuiltInCategory.OST_Lines))
                .ToList();
        }
    }
}
