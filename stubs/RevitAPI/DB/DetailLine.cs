// Stand-in for Revit's Autodesk.Revit.DB.DetailLine: a straight detail curve in one view; its length is the CURVE_ELEM_LENGTH parameter.
namespace Autodesk.Revit.DB
{
    public class DetailLine : DetailCurve
    {
        internal DetailLine() { }
    }
}
