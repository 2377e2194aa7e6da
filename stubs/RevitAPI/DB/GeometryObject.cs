// Stand-in for Revit's Autodesk.Revit.DB.GeometryObject: the base of curves, faces and solids.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        internal GeometryObject() { }

        public ElementId GraphicsStyleId { get; internal set; } = ElementId.InvalidElementId;

        public bool IsElementGeometry { get; internal set; }

        public bool IsValidObject => true;
    }
}
