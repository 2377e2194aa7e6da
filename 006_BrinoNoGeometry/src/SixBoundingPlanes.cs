using Autodesk.Revit.DB;

namespace BrinoNo.WorkshopDrawings.Model
{
    /// <summary>
    /// The six planes that bound an element or assembly.
    /// </summary>
    public class SixBoundingPlanes
    {
        public SixBoundingPlanes(Plane front, Plane back, Plane left, Plane right, Plane top, Plane bottom)
        {
            Front = front;
            Back = back;
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public Plane Front { get; }

        public Plane Back { get; }

        public Plane Left { get; }

        public Plane Right { get; }

        public Plane Top { get; }

        public Plane Bottom { get; }
    }
}
