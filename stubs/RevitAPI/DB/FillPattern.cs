// Stand-in for Revit's Autodesk.Revit.DB.FillPattern: a fill pattern definition; the (name, target, orientation) form is a solid fill.
namespace Autodesk.Revit.DB
{
    public class FillPattern
    {
        public FillPattern() { }

        public FillPattern(string name, FillPatternTarget target, FillPatternHostOrientation hostOrientation)
        {
            Name = name;
            Target = target;
            HostOrientation = hostOrientation;
            IsSolidFill = true;
        }

        public string Name { get; set; }

        public FillPatternTarget Target { get; set; }

        public FillPatternHostOrientation HostOrientation { get; set; }

        public bool IsSolidFill { get; internal set; }
    }
}
