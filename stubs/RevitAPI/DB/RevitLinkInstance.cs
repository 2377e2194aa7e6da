// Stand-in for Revit's Autodesk.Revit.DB.RevitLinkInstance: another model placed in the document, with the
// transform that places it.
namespace Autodesk.Revit.DB
{
    public class RevitLinkInstance : Instance
    {
        private readonly Document _linkDocument;
        private readonly Transform _transform;

        internal RevitLinkInstance(Document linkDocument, Transform transform)
        {
            _linkDocument = linkDocument;
            _transform = transform ?? Transform.Identity;
        }

        /// <summary>
        /// The linked model; null when the link is not loaded.
        /// </summary>
        public Document GetLinkDocument() => _linkDocument;

        public Transform GetTotalTransform() => _transform;
    }
}
