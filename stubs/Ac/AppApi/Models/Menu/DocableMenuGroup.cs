// Stand-in for the maker's Ac.AppApi.Models.Menu.DocableMenuGroup: a titled group of dock menu items.
using System.Collections.Generic;

namespace Ac.AppApi.Models.Menu
{
    public class DocableMenuGroup
    {
        public MenuGroupDefinition Definition { get; } = new MenuGroupDefinition();

        public List<DockableMenuItem> MenuItems { get; } = new List<DockableMenuItem>();
    }
}
