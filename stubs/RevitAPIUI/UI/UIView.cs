// Stand-in for Revit's Autodesk.Revit.UI.UIView: a view window open in the user interface.
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIView
    {
        private readonly UIDocument _uiDocument;

        internal UIView(UIDocument uiDocument, ElementId viewId)
        {
            _uiDocument = uiDocument;
            ViewId = viewId;
        }

        public ElementId ViewId { get; }

        public bool Close()
        {
            var open = _uiDocument.OpenViewIds();
            if (!open.Contains(ViewId) || open.Count == 1) return false;
            open.Remove(ViewId);
            Document document = _uiDocument.Document;
            if (document.ActiveView != null && document.ActiveView.Id == ViewId)
                document.ActiveView = document.GetElement(open.First()) as View;
            return true;
        }
    }
}
