// Stand-in for the maker's Ac.Revit.Menu.Panel: a ribbon panel to be built by MenuCreator.
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace Ac.Revit.Menu
{
    public class Panel
    {
        public Panel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }

        public List<MenuItem> Items { get; } = new List<MenuItem>();

        public RibbonPanel CreatedPanel { get; internal set; }
    }
}
