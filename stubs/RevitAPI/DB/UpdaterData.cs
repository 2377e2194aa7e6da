// Stand-in for Revit's Autodesk.Revit.DB.UpdaterData: the document and the element ids an updater is run for.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class UpdaterData
    {
        private readonly Document _document;
        private readonly List<ElementId> _added;
        private readonly List<ElementId> _modified;
        private readonly List<ElementId> _deleted;

        internal UpdaterData(Document document, IEnumerable<ElementId> added, IEnumerable<ElementId> modified, IEnumerable<ElementId> deleted)
        {
            _document = document;
            _added = new List<ElementId>(added ?? new ElementId[0]);
            _modified = new List<ElementId>(modified ?? new ElementId[0]);
            _deleted = new List<ElementId>(deleted ?? new ElementId[0]);
        }

        public Document GetDocument() => _document;

        public ICollection<ElementId> GetAddedElementIds() => _added.ToArray();

        public ICollection<ElementId> GetModifiedElementIds() => _modified.ToArray();

        public ICollection<ElementId> GetDeletedElementIds() => _deleted.ToArray();
    }
}
