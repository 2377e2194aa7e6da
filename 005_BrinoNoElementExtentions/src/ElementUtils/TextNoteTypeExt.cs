using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class TextNoteTypeExt
    {
        /// <summary>
        /// Twice the type's leader/border offset: the margin a text note's box has on both sides of
        /// its text.
        /// </summary>
        public static double LeaderOffsetSheet2x(this TextNoteType textNoteType)
        {
            Parameter offset = textNoteType?.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET);
            return offset == null ? 0d : offset.AsDouble() * 2;
        }
    }
}
