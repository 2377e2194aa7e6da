/*
 * Treats Revit lines as equal when the vector comparer judges their directions parallel, ignoring
 * position and length, by delegating both equality and hashing to it.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ParallelLinesDirectionEqualityComparer : IEqualityComparer<Line>
    {
        private IEqualityComparer<XYZ> _parallelVectorEqualityComparer;

        public ParallelLinesDirectionEqualityComparer()
        {
            // Sets the field that Equals and GetHashCode depend on.
            Initialize();
        }

        public void Initialize()
        {
            _parallelVectorEqualityComparer = new ParallelVectorEqualityComparer();
        }

        public bool Equals(Line line1, Line line2)
        {
            return _parallelVectorEqualityComparer
                .Equals(line1.Direction, line2.Direction);
        }

        public int GetHashCode(Line line)
        {
            // Hashing by direction alone keeps it consistent with Equals for hashed collections.
            return _parallelVectorEqualityComparer.GetHashCode(line.Direction);
        }
    }
}
