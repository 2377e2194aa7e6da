using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.Enums;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// One cut found on an element: the element that cuts it, the kind of cut and the faces the
    /// cut left on the element.
    /// </summary>
    public class CutInfo
    {
        public Element CuttingElement { get; set; }
        public CutType Type { get; set; }
        public List<FaceInfo> CutFaces { get; set; } = new List<FaceInfo>();
    }
}
