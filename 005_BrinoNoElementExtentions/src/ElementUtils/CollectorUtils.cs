/*
 * Shortcuts over FilteredElementCollector to fetch elements by id, class, category, type or view,
 * plus category, view and line style lookups. Most methods check for null input first and return
 * an empty list or null instead of querying. The single-element getters also swallow API
 * exceptions and return null. The two GetAllCategories overloads share one implementation; the
 * shorter one passes a throwaway element list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// Collector shortcuts. Lists are never null: an empty list stands for "nothing found".
    /// </summary>
    public static class CollectorUtils
    {
        public static Element GetElement(Document document, ElementId id)
        {
            // A null document, a null id and the invalid id all give null without calling the API;
            // any exception from GetElement also gives null.
            if (document == null || id == null || id == ElementId.InvalidElementId) return null;
            try { return document.GetElement(id); } catch { return null; }
        }

        /// <summary>
        /// Wraps the integer in an ElementId and takes the null-safe path above.
        /// </summary>
        public static Element GetElement(Document document, int id) => GetElement(document, new ElementId(id));

        public static Element GetElement(Document document, string uniqueId)
        {
            if (document == null || string.IsNullOrEmpty(uniqueId)) return null;
            // An empty or unknown unique id gives null rather than an exception.
            try { return document.GetElement(uniqueId); } catch { return null; }
        }

        /// <summary>
        /// The views the assembly owns, its assembly views.
        /// </summary>
        public static List<View> GetAllAssemblyViews(AssemblyInstance assembly)
        {
            // Views are matched through AssociatedAssemblyInstanceId, so only views created for
            // this assembly are returned.
            if (assembly?.Document == null) return new List<View>();
            return new FilteredElementCollector(assembly.Document).OfClass(typeof(View)).Cast<View>()
                .Where(v => v.AssociatedAssemblyInstanceId == assembly.Id).ToList();
        }

        public static List<Element> GetElementsOfClass(Document document, Type elementClass)
        {
            if (document == null || elementClass == null) return new List<Element>();
            // Unlike the two methods below, this keeps both types and placed elements of the
            // class.
            return new FilteredElementCollector(document).OfClass(elementClass).ToElements().ToList();
        }

        public static List<Element> GetElementsOfCategoryClass(Document document, Type elementClass)
        {
            if (document == null || elementClass == null) return new List<Element>();
            // Keeps placed elements only; the next method keeps types only.
            return new FilteredElementCollector(document).OfClass(elementClass).WhereElementIsNotElementType().ToElements().ToList();
        }

        public static List<Element> GetElementTypesOfClass(Document document, Type elementClass)
        {
            if (document == null || elementClass == null) return new List<Element>();
            return new FilteredElementCollector(document).OfClass(elementClass).WhereElementIsElementType().ToElements().ToList();
        }

        public static List<T> GetElementTypes<T>(Document document) where T : ElementType
        {
            if (document == null) return new List<T>();
            return new FilteredElementCollector(document).OfClass(typeof(T)).WhereElementIsElementType().Cast<T>().ToList();
        }

        public static List<T> GetElements<T>(Document document, ElementId viewId) where T : Element
        {
            if (document == null) return new List<T>();
            // A null or invalid view id means the whole document; any other id restricts the
            // search to what that view shows.
            FilteredElementCollector collector = viewId == null || viewId == ElementId.InvalidElementId
                ? new FilteredElementCollector(document)
                : new FilteredElementCollector(document, viewId);
            return collector.OfClass(typeof(T)).WhereElementIsNotElementType().Cast<T>().ToList();
        }

        public static List<Element> GetElementsOfCategory(Document document, BuiltInCategory category)
        {
            if (document == null) return new List<Element>();
            return new FilteredElementCollector(document).OfCategory(category).WhereElementIsNotElementType().ToElements().ToList();
        }

        public static HashSet<Element> GetElementsByTypeAndCategory(Document document, Type elementClass, BuiltInCategory category)
        {
            // Unlike its neighbours, this has no null checks, and it keeps both types and
            // instances matching both class and category.
            return new HashSet<Element>(new FilteredElementCollector(document).OfClass(elementClass).OfCategory(category));
        }

        public static List<Element> GetElementsOfCategory(Document document, Category category)
        {
            if (document == null || category == null) return new List<Element>();
            return new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType().ToElements().ToList();
        }

        public static bool CheckElementsOfCategory(Document document, BuiltInCategory category)
        {
            if (document == null) return false;
            // FirstElement stops at the first match, so this only tests for existence without
            // collecting everything.
            return new FilteredElementCollector(document).OfCategory(category).WhereElementIsNotElementType().FirstElement() != null;
        }

        /// <summary>
        /// The placed elements whose type is the given one.
        /// </summary>
        public static List<Element> GetAllModelElementsByElementType(ElementType elementType, Document document)
        {
            if (elementType == null || document == null) return new List<Element>();
            // The type id is compared in memory over every placed element in the document, so the
            // cost grows with model size.
            return new FilteredElementCollector(document).WhereElementIsNotElementType()
                .Where(e => e.GetTypeId() == elementType.Id).ToList();
        }

        public static BuiltInCategory GetBuiltInCategory(int categoryId)
        {
            // Any id that is not a value of the BuiltInCategory enum maps to INVALID rather than
            // to an undefined enum value.
            if (Enum.IsDefined(typeof(BuiltInCategory), categoryId)) return (BuiltInCategory)categoryId;
            return BuiltInCategory.INVALID;
        }

        public static Category GetCategory(Document document, int categoryId) => GetCategory(document, new ElementId(categoryId));

        public static Category GetCategory(Document document, ElementId categoryId)
        {
            if (document == null || categoryId == null) return null;
            // A null result here means either no such category or an exception from the API.
            try { return Category.GetCategory(document, categoryId); } catch { return null; }
        }

        public static View GetView(Document document, string viewName, ViewType viewType)
        {
            if (document == null || viewName == null) return null;
            // View templates are skipped; the name must match exactly, and only the first view of
            // that type is returned.
            return new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>()
                .FirstOrDefault(v => !v.IsTemplate && v.ViewType == viewType && v.Name == viewName);
        }

        /// <summary>
        /// The elements shown in the view, model elements and those it owns.
        /// </summary>
        public static List<Element> GetViewElements(View view)
        {
            if (view?.Document == null) return new List<Element>();
            return new FilteredElementCollector(view.Document, view.Id).WhereElementIsNotElementType().ToElements().ToList();
        }

        /// <summary>
        /// The categories with the given ids that hold elements in the document (types with
        /// elementTypes), by name.
        /// </summary>
        public static Dictionary<string, Category> GetAllCategories(HashSet<int> categoryIds, Document document, bool elementTypes)
        {
            List<Element> elements = null;
            // The element list is discarded; only the categories are returned.
            return GetAllCategories(categoryIds, document, elementTypes, false, ref elements);
        }

        /// <summary>
        /// As above; collectElements also hands back the elements found.
        /// </summary>
        public static Dictionary<string, Category> GetAllCategories(HashSet<int> categoryIds, Document document, bool elementTypes, bool collectElements, ref List<Element> elements)
        {
            var categories = new Dictionary<string, Category>();
            // When collectElements is false, the caller's list is left untouched.
            if (collectElements) elements = new List<Element>();
            var collector = new FilteredElementCollector(document);
            // elementTypes picks between collecting only types and only placed elements.
            IEnumerable<Element> found = elementTypes ? collector.WhereElementIsElementType() : collector.WhereElementIsNotElementType();
            // A null categoryIds accepts every category; elements without a category are always
            // skipped.
            foreach (Element element in found.Where(e => e.Category != null && (categoryIds == null || categoryIds.Contains(e.Category.Id.IntegerValue))))
            {
                // Categories are keyed by name, so the first category seen for a name is kept;
                // every matching element is still collected below.
                if (!categories.ContainsKey(element.Category.Name)) categories.Add(element.Category.Name, element.Category);
                if (collectElements) elements.Add(element);
            }
            // The result is rebuilt from the name-sorted pairs.
            return categories.OrderBy(c => c.Key).ToDictionary(c => c.Key, c => c.Value);
        }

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
