using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementExtentions
{
    /// <summary>
    /// A document seen from the main (host) document: the document itself and the transform that
    /// places its coordinates in the main document (identity for the main document).
    /// </summary>
    public class DocumentInfo
    {
        public DocumentInfo(Document doc) : this(doc, Transform.Identity, false) { }

        public DocumentInfo(Document doc, Transform transformToMainDocument, bool isLinked)
        {
            Doc = doc;
            TransformToMainDocument = transformToMainDocument ?? Transform.Identity;
            IsLinked = isLinked;
        }

        public Document Doc { get; }
        public Transform TransformToMainDocument { get; }
        public bool IsLinked { get; }

        public XYZ OfPointInMainDocument(XYZ point) => TransformToMainDocument.OfPoint(point);

        /// <summary>
        /// A point of this document in the main document; inverse takes a main document point here.
        /// </summary>
        public XYZ OfPointInMainDocument(XYZ point, bool inverse) => inverse ? OfPointInInstance(point) : OfPointInMainDocument(point);

        /// <summary>
        /// The element's location point in the main document (through its document's info when
        /// listed).
        /// </summary>
        public static XYZ GetLocationPointPoint(Element element, List<DocumentInfo> documentsInfo)
        {
            XYZ point = (element.Location as LocationPoint)?.Point;
            DocumentInfo info = documentsInfo?.Find(d => d.Doc == element.Document);
            return point == null || info == null ? point : info.OfPointInMainDocument(point);
        }

        public XYZ OfVectorInMainDocument(XYZ vector) => TransformToMainDocument.OfVector(vector);

        public XYZ OfPointInInstance(XYZ pointInMainDocument) => OfVectorInInstance(pointInMainDocument - TransformToMainDocument.Origin);

        public XYZ OfVectorInInstance(XYZ vectorInMainDocument)
        {
            Transform t = TransformToMainDocument;
            return new XYZ(vectorInMainDocument.DotProduct(t.BasisX), vectorInMainDocument.DotProduct(t.BasisY), vectorInMainDocument.DotProduct(t.BasisZ));
        }

        /// <summary>
        /// The loaded documents linked into the given one, each with the transform of its link
        /// instance.
        /// </summary>
        public static List<DocumentInfo> GetLinkedDocumentsInformation(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Where(link => link.GetLinkDocument() != null)
                .Select(link => new DocumentInfo(link.GetLinkDocument(), link.GetTotalTransform(), true))
                .ToList();
    }
}
