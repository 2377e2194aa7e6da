using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.Geometry
{
    /// <summary>
    /// Comparer to judge equality of lines, hashing by the starting and ending points
    /// </summary>
    public class LineComparer : IEqualityComparer<Line>
    {
        public bool Equals(Line x, Line y)
        {
            return LineUtils.AreLinesEqual(x, y);
        }

        public int GetHashCode(Line obj)
        {
            try
            {
                // Hash joins the text of endpoint 0 then endpoint 1, so the same two points in
                // reverse order usually hash differently.
                return (CurveUtils.GetEndPoint(obj, 0).ToString() + CurveUtils.GetEndPoint(obj, 1).ToString()).GetHashCode();
            }
            catch
            {
                // Falls back to the object's own hash when reading the endpoints throws.
                return obj.GetHashCode();
            }
        }
    }
}
