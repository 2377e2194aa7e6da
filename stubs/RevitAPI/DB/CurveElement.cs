// Stand-in for Revit's Autodesk.Revit.DB.CurveElement: an element drawn along one curve (model, detail, room separation lines).
namespace Autodesk.Revit.DB
{
    public class CurveElement : Element
    {
        internal CurveElement() { }

        public Curve GeometryCurve
        {
            get => (Location as LocationCurve)?.Curve;
            set
            {
                if (Location is LocationCurve location) location.Curve = value;
                else Location = new LocationCurve(value ?? throw new System.ArgumentNullException(nameof(value)));
            }
        }
    }
}
