// Stand-in for Revit's Autodesk.Revit.DB.ModelLine: a straight model curve.
namespace Autodesk.Revit.DB
{
    public class ModelLine : ModelCurve
    {
        internal ModelLine() { }
    }
}
