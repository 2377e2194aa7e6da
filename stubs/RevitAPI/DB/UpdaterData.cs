// Stand-in for Revit's Autodesk.Revit.DB.UpdaterData: the document and the element ids an updater is run for.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class UpdaterData
    {
        private readonly Document _document;
        private readonly List<ElementId> _added;

        internal UpdaterData(Document document, IEnumerable<ElementId> added)
        {
            _document = document;
            _added = new List<ElementId>(added ?? new ElementId[0]);
        }

        public Document GetDocument() => _document;

        public ICollection<ElementId> GetAddedElementIds() => _added.ToArray();
    }
}
