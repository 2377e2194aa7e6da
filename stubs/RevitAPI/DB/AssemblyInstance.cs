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

        /// <summary>
        /// The assembly's own coordinate system, which its assembly views are oriented by: at the
        /// centre of its members' bounding box, X along the location line of its first member of
        /// the naming category (the project's X when it has none or it is vertical), Z up.
        /// </summary>
        public Transform GetTransform()
        {
            var transform = Transform.Identity;
            BoundingBoxXYZ box = get_BoundingBox(null);
            if (box != null) transform.Origin = (box.Min + box.Max) / 2;
            Curve main = (Document?.AllElements.FirstOrDefault(e => e.AssemblyInstanceId == Id && e.Category?.Id == NamingCategoryId)?.Location as LocationCurve)?.Curve;
            XYZ along = main == null ? null : new XYZ(main.GetEndPoint(1).X - main.GetEndPoint(0).X, main.GetEndPoint(1).Y - main.GetEndPoint(0).Y, 0);
            if (along != null && !along.IsZeroLength())
            {
                transform.BasisX = along.Normalize();
                transform.BasisY = XYZ.BasisZ.CrossProduct(transform.BasisX);
            }
            return transform;
        }

        /// <summary>
        /// Whether the elements can form one assembly: each a placed model element in no assembly
        /// yet, and the naming category the category of one of them.
        /// </summary>
        public static bool AreElementsValidForAssembly(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            var members = assemblyMemberIds?.Select(document.GetElement).ToList();
            return members != null && members.Count > 0 && members.All(e => e != null && !(e is ElementType) && !(e is View)
                    && e.Category?.CategoryType == CategoryType.Model && e.AssemblyInstanceId == ElementId.InvalidElementId)
                && members.Any(e => e.Category.Id == namingCategoryId);
        }

        /// <summary>
        /// A new assembly of the elements, of a new type named after the naming category.
        /// </summary>
        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            document.CheckModifiable();
            if (!AreElementsValidForAssembly(document, assemblyMemberIds, namingCategoryId))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The elements cannot be assembled.", nameof(assemblyMemberIds));
            var assembly = document.AddElement(new AssemblyInstance { NamingCategoryId = namingCategoryId });
            var name = Category.GetCategory(document, namingCategoryId).Name;
            var taken = document.AllElements.OfType<AssemblyInstance>().Select(x => x.AssemblyTypeName).ToList();
            var number = 1;
            while (taken.Contains(name + " " + number.ToString("000"))) number++;
            assembly.AssemblyTypeName = name + " " + number.ToString("000");
            foreach (var member in assemblyMemberIds.Select(document.GetElement)) SetAssembly(member, assembly.Id);
            return assembly;
        }

        /// <summary>
        /// Deletes the assembly and frees its members, which are returned.
        /// </summary>
        public ICollection<ElementId> Disassemble()
        {
            Document.CheckModifiable();
            var members = GetMemberIds();
            foreach (var member in members.Select(Document.GetElement)) SetAssembly(member, ElementId.InvalidElementId);
            Document.Delete(Id);
            return members;
        }

        private static void SetAssembly(Element member, ElementId assemblyId)
        {
            var previous = member.AssemblyInstanceId;
            member.AssemblyInstanceId = assemblyId;
            member.Document.RecordUndo(() => member.AssemblyInstanceId = previous);
        }

        public ICollection<ElementId> GetMemberIds() =>
            Document == null ? new List<ElementId>() : Document.AllElements.Where(e => e.AssemblyInstanceId == Id).Select(e => e.Id).ToList();

        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            Document == null ? base.BuildGeometry(options) : Document.AllElements.Where(e => e.AssemblyInstanceId == Id).SelectMany(e => e.BuildGeometry(options)).ToList();
    }
}
