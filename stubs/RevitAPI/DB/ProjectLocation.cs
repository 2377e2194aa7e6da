// Stand-in for Revit's Autodesk.Revit.DB.ProjectLocation: where the project sits in the shared coordinates.
namespace Autodesk.Revit.DB
{
    public class ProjectLocation : Element
    {
        internal ProjectLocation() { }

        /// <summary>
        /// Takes shared coordinates to the project's internal ones; identity until set.
        /// </summary>
        internal Transform TotalTransform { get; set; } = Transform.Identity;

        public Transform GetTotalTransform() => TotalTransform;
    }
}
