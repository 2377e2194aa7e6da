using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;

namespace BrinoNo.ElementExtentions
{
    /// <summary>
    /// An element with its category, family and type names, as listed in element browsers.
    /// </summary>
    public class ElementInfoCS
    {
        public ElementInfoCS(Element element) : this(element, false) { }

        /// <summary>
        /// readNames fills Category, Family, Type and Family_And_Type from the element and its type.
        /// </summary>
        public ElementInfoCS(Element element, bool readNames)
        {
            Element = element;
            if (readNames) ReadNames();
        }

        public Element Element { get; set; }
        public bool ReadOnly { get; set; }
        public string Category { get; set; } = string.Empty;
        public string Family { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public string Family_And_Type { get; set; } = string.Empty;
        public string FullId { get; private set; } = string.Empty;

        public void SetFullId() { FullId = ElementInfoUtils.GetFullId(Element); }

        public void ReadNamesFromElement() => ReadNames();

        /// <summary>
        /// Adds the placed elements (not types) of the category in every given document.
        /// </summary>
        public static void GetCategoryElementInfoCS(List<Document> documents, Category category, ref List<ElementInfoCS> elements)
        {
            if (elements == null) elements = new List<ElementInfoCS>();
            if (category == null || documents == null) return;
            foreach (Document document in documents)
                foreach (Element element in new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType())
                    elements.Add(new ElementInfoCS(element, true));
        }

        public override string ToString() => Family_And_Type;

        private void ReadNames()
        {
            if (Element == null) return;
            Category = Element.Category?.Name ?? string.Empty;
            ElementType type = Element as ElementType ?? ElementInfoUtils.GetObjectTypeAsElementType(Element);
            Type = type?.Name ?? Element.Name ?? string.Empty;
            Family = type?.FamilyName ?? string.Empty;
            Family_And_Type = string.IsNullOrEmpty(Family) ? Type : Family + ": " + Type;
        }
    }
}
