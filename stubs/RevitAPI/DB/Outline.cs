// Stand-in for Revit's Autodesk.Revit.DB.Outline: an axis-aligned box between two corner points.
using System;

namespace Autodesk.Revit.DB
{
    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            if (minimumPoint == null || maximumPoint == null) throw new ArgumentNullException(minimumPoint == null ? nameof(minimumPoint) : nameof(maximumPoint));
            // The coordinates are swapped so that each corner holds the smaller or the larger
            // values; Revit's Outline keeps the points as given, and reversed ones make IsEmpty
            // true there.
            MinimumPoint = new XYZ(Math.Min(minimumPoint.X, maximumPoint.X), Math.Min(minimumPoint.Y, maximumPoint.Y), Math.Min(minimumPoint.Z, maximumPoint.Z));
            MaximumPoint = new XYZ(Math.Max(minimumPoint.X, maximumPoint.X), Math.Max(minimumPoint.Y, maximumPoint.Y), Math.Max(minimumPoint.Z, maximumPoint.Z));
        }

        public Outline(Outline other) : this(other.MinimumPoint, other.MaximumPoint)
        {
        }

        public XYZ MinimumPoint { get; set; }

        public XYZ MaximumPoint { get; set; }

        public bool IsEmpty => MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;

        public bool Contains(XYZ point, double tolerance) =>
            point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance
            && point.Y >= MinimumPoint.Y - tolerance && point.Y <= MaximumPoint.Y + tolerance
            && point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;

        /// <summary>
        /// Scales the outline about its centre.
        /// </summary>
        public void Scale(double scale)
        {
            XYZ center = (MinimumPoint + MaximumPoint) / 2.0;
            MinimumPoint = center + (MinimumPoint - center) * scale;
            MaximumPoint = center + (MaximumPoint - center) * scale;
        }

        public bool Intersects(Outline other, double tolerance) =>
            other.MinimumPoint.X <= MaximumPoint.X + tolerance && other.MaximumPoint.X >= MinimumPoint.X - tolerance
            && other.MinimumPoint.Y <= MaximumPoint.Y + tolerance && other.MaximumPoint.Y >= MinimumPoint.Y - tolerance
            && other.MinimumPoint.Z <= MaximumPoint.Z + tolerance && other.MaximumPoint.Z >= MinimumPoint.Z - tolerance;
    }
}
