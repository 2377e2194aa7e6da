// Stand-in for Revit's Autodesk.Revit.DB.AssemblyInstance: a group of member elements named after the category of its main members.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        internal AssemblyInstance() { SetCategoryInternal(BuiltInCategory.OST_Assemblies); }

        public ElementId NamingCategoryId { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>
        /// The name of the assembly type; instances of one type share it.
        /// </summary>
        public string AssemblyTypeName { get; set; } = string.Empty;

        private Transform _transform = Transform.Identity;

        /// <summary>
        /// The assembly's own coordinate system, which its assembly views are oriented by.
        /// </summary>
        public Transform GetTransform() => new Transform(_transform);

        public void SetTransform(Transform transform)
        {
            Document?.CheckModifiable();
            _transform = new Transform(transform);
        }

        public ICollection<ElementId> GetMemberIds() =>
            Document == null ? new List<ElementId>() : Document.AllElements.Where(e => e.AssemblyInstanceId == Id).Select(e => e.Id).ToList();

        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            Document == null ? base.BuildGeometry(options) : Document.AllElements.Where(e => e.AssemblyInstanceId == Id).SelectMany(e => e.BuildGeometry(options)).ToList();
    }
}
