using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Selection
{
    public static class SortUtilities
    {
        /// <summary>
        /// Elements by the elevation of their level (elements without a level first), then by id.
        /// </summary>
        public static List<Element> SortByLevelAndId(List<Element> elements)
        {
            return elements.OrderBy(x => (x.Document.GetElement(x.LevelId) as Level)?.ProjectElevation ?? double.MinValue)
                .ThenBy(x => x.Id.IntegerValue).ToList();
        }
    }
}
