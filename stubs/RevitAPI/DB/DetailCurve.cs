// Stand-in for Revit's Autodesk.Revit.DB.DetailCurve: a curve drawn in one view (detail line, arc...).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DetailCurve : CurveElement
    {
        internal DetailCurve() { SetCategoryInternal(BuiltInCategory.OST_Lines); }

        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            GeometryCurve != null ? new List<GeometryObject> { GeometryCurve } : base.BuildGeometry(options);
    }
}
