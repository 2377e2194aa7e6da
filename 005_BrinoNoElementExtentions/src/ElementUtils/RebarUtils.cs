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
    }
}
