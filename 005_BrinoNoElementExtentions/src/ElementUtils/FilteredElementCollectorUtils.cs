using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class FilteredElementCollectorUtils
    {
        public static FilteredElementCollector GetFilteredElementCollectorByClass(Document document, Type elementClass)
        {
            return new FilteredElementCollector(document).OfClass(elementClass);
        }

        /// <summary>
        /// The elements whose boxes meet the box between the two corners.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByBoundingBoxXYZ(Document document, XYZ min, XYZ max)
        {
            return new FilteredElementCollector(document).WhereElementIsNotElementType().WherePasses(new BoundingBoxIntersectsFilter(new Outline(min, max)));
        }

        /// <summary>
        /// The elements whose boxes meet the box spanned by two points (in any order), such as the
        /// ends of a vertical search line.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByOutlinePointsVertical(Document document, XYZ point1, XYZ point2)
        {
            var min = new XYZ(Math.Min(point1.X, point2.X), Math.Min(point1.Y, point2.Y), Math.Min(point1.Z, point2.Z));
            var max = new XYZ(Math.Max(point1.X, point2.X), Math.Max(point1.Y, point2.Y), Math.Max(point1.Z, point2.Z));
            return GetFilteredElementCollectorByBoundingBoxXYZ(document, min, max);
        }

        /// <summary>
        /// Passes the elements of the document's model categories.
        /// </summary>
        public static ElementMulticategoryFilter ModelCategoriesMultiFilter(Document document)
        {
            var categories = document.Settings.Categories.Cast<Category>()
                .Where(c => c.CategoryType == CategoryType.Model).Select(c => c.Id).ToList();
            return new ElementMulticategoryFilter(categories);
        }
    }
}
