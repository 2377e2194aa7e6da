using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class TextNoteUtils
    {
        /// <summary>
        /// A text note of the given type at the point; width (feet) 0 keeps the type's default.
        /// </summary>
        public static TextNote NewTextNote(Document document, View view, XYZ point, TextAlignFlags align, string text, TextNoteType type, double width)
        {
            TextNote note = TextNote.Create(document, view.Id, point, text, type?.Id ?? ElementId.InvalidElementId);
            if (width > 0) note.Width = width;
            return note;
        }
    }
}
