// Stand-in for Revit's Autodesk.Revit.DB.View3D: a 3D view.
namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        internal View3D()
        {
            ViewType = ViewType.ThreeD;
            ViewDirection = new XYZ(-1, 1, -1).Normalize();
        }

        public bool IsPerspective { get; internal set; }
    }
}
