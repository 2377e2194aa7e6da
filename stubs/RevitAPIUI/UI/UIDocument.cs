// Stand-in for Revit's Autodesk.Revit.UI.UIDocument: a document as shown in the user interface.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        private static readonly ConditionalWeakTable<Document, List<ElementId>> OpenViews = new ConditionalWeakTable<Document, List<ElementId>>();

        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Autodesk.Revit.UI.Selection.Selection(this);
        }

        public Document Document { get; }

        public UIApplication Application => new UIApplication(Document.Application);

        public Autodesk.Revit.UI.Selection.Selection Selection { get; }

        public View ActiveView
        {
            get => Document?.ActiveView;
            set
            {
                if (value == null) throw new System.ArgumentNullException(nameof(value));
                if (!ReferenceEquals(value.Document, Document) || !value.IsValidObject)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The view does not belong to this document.", nameof(value));
                if (value.IsTemplate)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("A view template cannot be made active.", nameof(value));
                if (Document.IsModifiable)
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("The active view cannot be changed while a transaction is open.");
                List<ElementId> open = OpenViewIds();
                if (!open.Contains(value.Id)) open.Add(value.Id);
                Document.ActiveView = value;
            }
        }

        /// <summary>
        /// Revit redraws the active view here. This stub redraws nothing: it only throws when the
        /// document is null or no longer valid.
        /// </summary>
        public void RefreshActiveView()
        {
            if (Document == null || !Document.IsValidObject)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document is closed.");
        }

        public IList<UIView> GetOpenUIViews() => OpenViewIds().Select(id => new UIView(this, id)).ToList<UIView>();

        internal List<ElementId> OpenViewIds()
        {
            List<ElementId> open = OpenViews.GetOrCreateValue(Document);
            open.RemoveAll(id => !(Document.GetElement(id) is View));
            if (Document.ActiveView != null && !open.Contains(Document.ActiveView.Id)) open.Insert(0, Document.ActiveView.Id);
            return open;
        }
    }
}
