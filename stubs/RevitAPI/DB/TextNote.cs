// Stand-in for Revit's Autodesk.Revit.DB.TextNote: a text placed at a point of one view.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class TextNote : Element
    {
        private string _text = string.Empty;
        private double _width = 1d;

        internal TextNote() { SetCategoryInternal(BuiltInCategory.OST_TextNotes); }

        public string Text
        {
            get => _text;
            set
            {
                Document?.CheckModifiable();
                string old = _text;
                _text = value ?? string.Empty;
                Document?.RecordUndo(() => _text = old);
            }
        }

        public XYZ Coord => (Location as LocationPoint)?.Point ?? XYZ.Zero;

        public double Width
        {
            get => _width;
            set
            {
                Document?.CheckModifiable();
                double old = _width;
                _width = value;
                Document?.RecordUndo(() => _width = old);
            }
        }

        public TextNoteType TextNoteType
        {
            get => Document?.GetElement(GetTypeId()) as TextNoteType;
            set => ChangeTypeId(value?.Id);
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            if (!(document.GetElement(viewId) is View)) throw new Autodesk.Revit.Exceptions.ArgumentException("viewId is not a view.", nameof(viewId));
            var note = new TextNote { _text = text ?? string.Empty, OwnerViewId = viewId };
            note.SetTypeIdInternal(typeId);
            note.Location = new LocationPoint(position);
            return document.AddElement(note);
        }

        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            PointElementGeometry.Rectangle(Location, _width, 0.25d, GeometryObjects);

        internal void CopyTextFrom(TextNote source)
        {
            _text = source._text;
            _width = source._width;
        }
    }
}
