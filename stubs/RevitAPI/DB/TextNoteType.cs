// Stand-in for Revit's Autodesk.Revit.DB.TextNoteType: the type (font, size) of text notes.
namespace Autodesk.Revit.DB
{
    public class TextNoteType : ElementType
    {
        internal TextNoteType() { }
    }
}
