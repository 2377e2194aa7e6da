// Stand-in for Revit's Autodesk.Revit.DB.ModelCurve: a model line or arc, an element drawn along one curve.
namespace Autodesk.Revit.DB
{
    public class ModelCurve : CurveElement
    {
        internal ModelCurve() { }
    }
}
