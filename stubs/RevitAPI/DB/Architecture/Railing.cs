// Stand-in for Revit's Autodesk.Revit.DB.Architecture.Railing: a railing along its path, depending on the element it is hosted by.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Architecture
{
    public class Railing : Element
    {
        internal Railing() { }

        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;

        internal List<Curve> Path { get; set; } = new List<Curve>();

        public IList<Curve> GetPath() => new List<Curve>(Path);

        internal override bool DependsOn(ElementId id) => HostId == id;
    }
}
