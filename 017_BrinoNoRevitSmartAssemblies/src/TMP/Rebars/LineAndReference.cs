/*
 * Holds a Revit line with a reference, storing a clone of the line where possible.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartAssemblies.TMP.Rebars
{
    public class LineAndReference
    {
        public Line L;
        public Reference R;

        public LineAndReference(Line line, Reference reference)
        {
            L = line;
            R = reference;

            if (line != null)
            {
                // If cloning throws, L keeps the passed line.
                try { L = line.Clone() as Line; }
                catch { }
            }
        }
    }
}
