using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// Deleting elements and telling documents apart. Deletes need an open transaction, as in Revit.
    /// </summary>
    public static class DocumentUtils
    {
        public static ICollection<ElementId> DeleteElement(Element element)
        {
            if (element?.Document == null) return new List<ElementId>();
            return DeleteElement(element.Document, element);
        }

        public static ICollection<ElementId> DeleteElement(Document document, Element element)
        {
            if (document == null || element == null || !element.IsValidObject) return new List<ElementId>();
            return document.Delete(element.Id);
        }

        public static ICollection<ElementId> DeleteElement(Document document, string uniqueId) =>
            DeleteElement(document, CollectorUtils.GetElement(document, uniqueId));

        public static ICollection<ElementId> DeleteElement(Document document, ElementSet elements)
        {
            if (document == null || elements == null || elements.IsEmpty) return new List<ElementId>();
            List<ElementId> ids = elements.Cast<Element>().Where(e => e != null && e.IsValidObject).Select(e => e.Id).ToList();
            return ids.Count == 0 ? new List<ElementId>() : document.Delete(ids);
        }

        public static ICollection<ElementId> Delete<T>(IEnumerable<T> elements, Document document) where T : Element
        {
            if (document == null || elements == null) return new List<ElementId>();
            List<ElementId> ids = elements.Where(e => e != null && e.IsValidObject).Select(e => e.Id).ToList();
            return ids.Count == 0 ? new List<ElementId>() : document.Delete(ids);
        }

        /// <summary>
        /// Deletes the elements given by their unique ids; ids that are no longer in the document are skipped.
        /// </summary>
        public static ICollection<ElementId> DeleteElements(Document document, List<string> uniqueIds)
        {
            if (document == null || uniqueIds == null) return new List<ElementId>();
            List<ElementId> ids = uniqueIds.Select(document.GetElement).Where(e => e != null).Select(e => e.Id).ToList();
            return ids.Count == 0 ? new List<ElementId>() : document.Delete(ids);
        }

        public static bool IsActiveUIDocument(UIApplication uiApp, Document document) =>
            IsActiveUIDocument(uiApp?.ActiveUIDocument?.Document, document);

        public static bool IsActiveUIDocument(Document activeDocument, Document document) =>
            activeDocument != null && document != null && ReferenceEquals(activeDocument, document);

        /// <summary>
        /// True when the element comes from another document than the one shown (a linked model).
        /// </summary>
        public static bool IsElementLinked(Element element, UIDocument uiDoc) =>
            element?.Document != null && uiDoc?.Document != null && !ReferenceEquals(element.Document, uiDoc.Document);

        /// <summary>
        /// The document itself followed by the documents linked into it.
        /// </summary>
        public static List<Document> GetAllDocuments(Document document)
        {
            var documents = new List<Document>();
            if (document == null) return documents;
            documents.Add(document);
            documents.AddRange(BrinoNo.ElementExtentions.DocumentInfo.GetLinkedDocumentsInformation(document).Select(x => x.Doc)
                .Where(d => d != null && !documents.Contains(d)));
            return documents;
        }

        /// <summary>
        /// The document (or linked document) whose path is given; the document's title is used for
        /// a document that was never saved.
        /// </summary>
        public static Document GetDocument(Document document, string pathName) =>
            GetAllDocuments(document).FirstOrDefault(d => (string.IsNullOrEmpty(d.PathName) ? d.Title : d.PathName) == pathName
                                                          || d.PathName == pathName);
    }
}
