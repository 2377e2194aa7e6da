using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry.Comparers
{
    /// <summary>
    /// Orders points along a direction: the point further along it comes later.
    /// </summary>
    public class XYZ_ByDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;

        public XYZ_ByDirectionComparer(XYZ direction)
        {
            _direction = direction.Normalize();
        }

        public int Compare(XYZ x, XYZ y) => x.DotProduct(_direction).CompareTo(y.DotProduct(_direction));
    }
}
