using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class LevelUtils
    {
        /// <summary>
        /// The level the element stands on; null when it has none.
        /// </summary>
        public static Level Level(Element element)
        {
            if (element == null) return null;
            if (element is SpatialElement spatialElement && spatialElement.Level != null) return spatialElement.Level;
            return CollectorUtils.GetElement(element.Document, element.LevelId) as Level;
        }
    }
}
