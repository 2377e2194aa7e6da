using System.Collections.Generic;
using System.Linq;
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

        public static Level Level(View view)
        {
            return view?.GenLevel;
        }

        /// <summary>
        /// The levels of the document from the lowest up.
        /// </summary>
        public static List<Level> GetAllLevels(Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.ProjectElevation).ToList();
        }

        public static Level GetLevel(Element element)
        {
            return GetLevel(element, true);
        }

        /// <summary>
        /// The element's own level; when it has none and nearest is set, the highest level at or
        /// below the element's lowest point (else the lowest level).
        /// </summary>
        public static Level GetLevel(this Element element, bool nearest)
        {
            Level level = Level(element);
            if (level != null || !nearest || element == null)
                return level;
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            List<Level> levels = GetAllLevels(element.Document);
            if (box == null)
                return levels.FirstOrDefault();
            return levels.LastOrDefault(l => l.ProjectElevation <= box.Min.Z + 1.0e-6) ?? levels.FirstOrDefault();
        }

        public static ElementType GetLevelType(this Level level)
        {
            return level?.Document?.GetElement(level.GetTypeId()) as ElementType;
        }
    }
}
