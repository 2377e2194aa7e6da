// Stand-in for the maker's Ac.AppApi.Models.Menu.DocableMenu: an add-in's dock menu, a list of groups.
using System.Collections.Generic;

namespace Ac.AppApi.Models.Menu
{
    public class DocableMenu
    {
        public List<DocableMenuGroup> MenuGroups { get; } = new List<DocableMenuGroup>();
    }
}
