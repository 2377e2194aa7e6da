using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace BrinoNo.ElementUtils
{
    public static class RebarUtils
    {
        public static IList<Curve> GetRebarCenterLines(Rebar rebar)
        {
            return GetRebarCenterLines(rebar, true, false, false, MultiplanarOption.IncludeOnlyPlanarCurves);
        }

        public static IList<Curve> GetRebarCenterLines(Rebar rebar, bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius, MultiplanarOption multiplanarOption)
        {
            return rebar.GetCenterlineCurves(adjustForSelfIntersection, suppressHooks, suppressBendRadius, multiplanarOption, 0);
        }

        /// <summary>
        /// The line the bars are spread along: square to the bar, through its middle; a single
        /// bar gives its own centre line.
        /// </summary>
        public static Curve GetRebarDistributionPath(Rebar rebar)
        {
            Curve bar = GetRebarCenterLines(rebar).FirstOrDefault();
            if (!(bar is Line line) || !line.IsBound)
                return bar;
            XYZ middle = (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2;
            XYZ across = XYZ.BasisZ.CrossProduct(line.Direction);
            if (across.IsZeroLength())
                across = XYZ.BasisX;
            return Line.CreateBound(middle, middle + across.Normalize());
        }
    
        /// <summary>
        /// The normal of the plane the bar's centre line lies in; for a straight bar, the direction
        /// the bars are spread along.
        /// </summary>
        public static XYZ GetRebarNormal(Rebar rebar)
        {
            var curves = GetRebarCenterLines(rebar);
            var points = curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            for (int i = 2; i < points.Count; i++)
            {
                XYZ normal = (points[1] - points[0]).CrossProduct(points[i] - points[0]);
                if (!normal.IsZeroLength())
                    return normal.Normalize();
            }
            if (curves.FirstOrDefault() is Line bar && GetRebarDistributionPath(rebar) is Line path && !path.Direction.IsAlmostEqualTo(bar.Direction))
                return path.Direction;
            return XYZ.BasisZ;
        }
    }
}
