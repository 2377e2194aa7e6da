using System;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class ElementInfoUtils
    {
        /// <summary>
        /// The element's type as an element, or null. When a class is given, a type of another
        /// class counts as none.
        /// </summary>
        public static Element GetObjectTypeAsElement(Element element, Type typeClass)
        {
            if (element?.Document == null) return null;
            ElementId typeId = element.GetTypeId();
            if (typeId == null || typeId == ElementId.InvalidElementId) return null;
            Element type = element.Document.GetElement(typeId);
            if (type != null && typeClass != null && !typeClass.IsInstanceOfType(type)) return null;
            return type;
        }

        /// <summary>
        /// "Family: Type" for a type (or the element's type); the name alone without a family.
        /// </summary>
        public static string GetFamilyAndTypeName(Element element)
        {
            ElementType type = element as ElementType ?? GetObjectTypeAsElementType(element);
            if (type == null) return element?.Name;
            return string.IsNullOrEmpty(type.FamilyName) ? type.Name : type.FamilyName + ": " + type.Name;
        }

        public static ElementType GetObjectTypeAsElementType(Element element) =>
            GetObjectTypeAsElement(element, typeof(ElementType)) as ElementType;

        /// <summary>
        /// The element's unique id prefixed by the document it lives in (its path, or its title when
        /// it was never saved), so that elements of different documents never share an id.
        /// </summary>
        public static string GetFullId(Element element)
        {
            if (element == null) return string.Empty;
            Document document = element.Document;
            string documentKey = document == null ? string.Empty
                : (string.IsNullOrEmpty(document.PathName) ? document.Title : document.PathName);
            return documentKey + "_" + element.UniqueId;
        }

        public static string GetElementUniqueSpecificId(Element element) => GetFullId(element);

        /// <summary>
        /// Gives the element the type; element is then read again from its document.
        /// </summary>
        public static void ChangeTypeId<T>(ref T element, ElementId typeId) where T : Element
        {
            element.ChangeTypeId(typeId);
            element = (T)element.Document.GetElement(element.Id);
        }
    }
}
