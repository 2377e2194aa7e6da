// Stand-in for Revit's Autodesk.Revit.DB.TextNote: a text placed at a point of one view.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class TextNote : Element
    {
        private string _text = string.Empty;
        private double _width = 1d;
        private bool _wrapped;
        private double _rotation;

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

        public XYZ Coord
        {
            get => (Location as LocationPoint)?.Point ?? XYZ.Zero;
            // This setter needs no open transaction and is not undone by a rollback, unlike Revit,
            // where changing a note outside a transaction throws.
            set
            {
                if (Location is LocationPoint point) point.Point = value;
                else Location = new LocationPoint(value);
            }
        }

        /// <summary>
        /// A plain property here: setting it needs no open transaction and a rollback does not undo
        /// it. In Revit, changing the alignment outside a transaction throws.
        /// </summary>
        public HorizontalTextAlignment HorizontalAlignment { get; set; } = HorizontalTextAlignment.Left;

        public double Width
        {
            get => _wrapped || Metrics() == null ? _width : Metrics().NaturalWidth(_text);
            // Any value is accepted here. Revit rejects a width outside the note's minimum and
            // maximum allowed width.
            set
            {
                Document?.CheckModifiable();
                double old = _width;
                bool oldWrapped = _wrapped;
                _width = value;
                _wrapped = true;
                Document?.RecordUndo(() => { _width = old; _wrapped = oldWrapped; });
            }
        }

        public TextNoteType TextNoteType
        {
            get => Document?.GetElement(GetTypeId()) as TextNoteType;
            set => ChangeTypeId(value?.Id);
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            // Only the view is checked here, so a typeId that names no text note type is stored as
            // given. Revit rejects a type id that is not a text note type.
            if (!(document.GetElement(viewId) is View)) throw new Autodesk.Revit.Exceptions.ArgumentException("viewId is not a view.", nameof(viewId));
            var note = new TextNote { _text = text ?? string.Empty, OwnerViewId = viewId };
            note.SetTypeIdInternal(typeId);
            note.Location = new LocationPoint(position);
            return document.AddElement(note);
        }

        /// <summary>
        /// A note of the given type, alignment and rotation; it does not wrap until a width is set.
        /// </summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            if (options == null) throw new System.ArgumentNullException(nameof(options));
            if (!(document.GetElement(options.TypeId) is TextNoteType))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The options name no text note type.", nameof(options));
            TextNote note = Create(document, viewId, position, text, options.TypeId);
            // Only the type, alignment and rotation are taken from the options.
            // KeepRotatedTextReadable is ignored, whereas Revit uses it to turn rotated text so it
            // stays readable.
            note.HorizontalAlignment = options.HorizontalAlignment;
            note._rotation = options.Rotation;
            return note;
        }

        /// <summary>
        /// With a text size on its type the note's outline is its text block (lines of the type's
        /// size, wrapped at Width once a width is set) plus the leader offset all round, hanging
        /// from the insertion point by the alignment and turned by the rotation; otherwise a
        /// rectangle about the point.
        /// </summary>
        internal override IList<GeometryObject> BuildGeometry(Options options)
        {
            TextMetrics metrics = Metrics();
            if (metrics == null || !(Location is LocationPoint point))
                return PointElementGeometry.Rectangle(Location, _width, 0.25d, GeometryObjects);
            double blockWidth = _wrapped ? _width : metrics.NaturalWidth(_text);
            double blockHeight = metrics.LineHeight * metrics.LineCount(_text, _wrapped ? _width : double.MaxValue);
            double left = HorizontalAlignment == HorizontalTextAlignment.Left ? 0
                : HorizontalAlignment == HorizontalTextAlignment.Center ? -blockWidth / 2 : -blockWidth;
            double offset = metrics.LeaderOffset;
            var corners = new[]
            {
                new XYZ(left - offset, offset, 0), new XYZ(left + blockWidth + offset, offset, 0),
                new XYZ(left + blockWidth + offset, -blockHeight - offset, 0), new XYZ(left - offset, -blockHeight - offset, 0)
            };
            double cos = System.Math.Cos(_rotation), sin = System.Math.Sin(_rotation);
            var outline = new List<XYZ>();
            foreach (XYZ corner in corners)
                outline.Add(point.Point + new XYZ(corner.X * cos - corner.Y * sin, corner.X * sin + corner.Y * cos, 0));
            var lines = new List<GeometryObject>();
            for (int i = 0; i < 4; i++) lines.Add(Line.CreateBound(outline[i], outline[(i + 1) % 4]));
            return lines;
        }

        private TextMetrics Metrics()
        {
            Parameter size = TextNoteType?.get_Parameter(BuiltInParameter.TEXT_SIZE);
            if (size == null || size.AsDouble() <= 0) return null;
            int scale = (Document?.GetElement(OwnerViewId) as View)?.Scale ?? 1;
            double offset = TextNoteType.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET)?.AsDouble() ?? 0d;
            return new TextMetrics(size.AsDouble() * scale, offset * scale);
        }

        /// <summary>
        /// Text measured as Revit lays it out: an average character is 0.6 of the text size wide
        /// and a line is 1.6 times the text size high; wrapping breaks at spaces.
        /// </summary>
        private class TextMetrics
        {
            internal TextMetrics(double size, double leaderOffset)
            {
                CharWidth = size * 0.6;
                LineHeight = size * 1.6;
                LeaderOffset = leaderOffset;
            }

            internal double CharWidth { get; }

            internal double LineHeight { get; }

            internal double LeaderOffset { get; }

            internal double NaturalWidth(string text)
            {
                int longest = 0;
                foreach (string line in (text ?? string.Empty).Split('\n')) longest = System.Math.Max(longest, line.TrimEnd('\r').Length);
                return longest * CharWidth;
            }

            internal int LineCount(string text, double width)
            {
                int count = 0;
                int perLine = System.Math.Max(1, (int)System.Math.Floor(width / CharWidth + 1e-9));
                foreach (string paragraph in (text ?? string.Empty).Split('\n'))
                {
                    int used = 0;
                    count++;
                    foreach (string word in paragraph.TrimEnd('\r').Split(' '))
                    {
                        int length = word.Length;
                        int needed = used == 0 ? length : used + 1 + length;
                        if (used > 0 && needed > perLine)
                        {
                            count++;
                            used = length;
                        }
                        else
                        {
                            used = needed;
                        }
                        while (used > perLine)
                        {
                            count++;
                            used -= perLine;
                        }
                    }
                }
                return System.Math.Max(1, count);
            }
        }

        internal void CopyTextFrom(TextNote source)
        {
            _text = source._text;
            _width = source._width;
            _wrapped = source._wrapped;
            _rotation = source._rotation;
            HorizontalAlignment = source.HorizontalAlignment;
        }
    }
}
