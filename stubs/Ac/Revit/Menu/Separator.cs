// Stand-in for the maker's Ac.Revit.Menu.Separator: a line between entries of a panel or drop-down.
namespace Ac.Revit.Menu
{
    public class Separator : MenuItem
    {
        public Separator() : base(null, null) { }
    }
}
