using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.Extentions.VB
{
    public class MyBid
    {
        /// <summary>
        /// The levels of the elements that pass the filter (all elements when it is null).
        /// </summary>
        public static IEnumerable<Level> GetLevels(ElementFilterInfo filter, IEnumerable<ElementInfo> elements)
        {
            var levels = new List<Level>();
            foreach (ElementInfo element in elements.Where(e => filter == null || ElementFilter.MatchElement(e, filter)))
            {
                element.SetLevelObjectByName();
                if (element.LevelObject != null && !levels.Any(l => l.Id == element.LevelObject.Id))
                {
                    levels.Add(element.LevelObject);
                }
            }
            return levels;
        }

        public static IEnumerable<ElementInfo> GetElements(UIApplication uiApp, Type type)
        {
            return CollectorUtils.GetElementsOfClass(uiApp.ActiveUIDocument.Document, type).Select(e => new ElementInfo(e));
        }
    }
}
