using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.Enums;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public abstract class CutBase : ICut
    {
        protected CutBase(CutInfo cutInfo)
        {
            CutInfo = cutInfo;
            Type = cutInfo.Type;
        }

        public CutType Type { get; set; }
        public CutPosition Position { get; set; }
        public CutInfo CutInfo { get; }

        /// <summary>
        /// The bounding plane of the element the cut is made from.
        /// </summary>
        public Plane CutPositionPlane { get; set; }
    }
}
