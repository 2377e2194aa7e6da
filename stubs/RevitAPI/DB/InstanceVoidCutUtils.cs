// Stand-in for Revit's Autodesk.Revit.DB.InstanceVoidCutUtils: which elements a void family instance may cut.
namespace Autodesk.Revit.DB
{
    public static class InstanceVoidCutUtils
    {
        /// <summary>
        /// Host objects (walls, floors, roofs) and family instances can be cut by a void instance.
        /// </summary>
        public static bool CanBeCutWithVoid(Element element) => element is HostObject || element is FamilyInstance;
    }
}
