using System.Collections.Generic;

namespace BrinoNo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// Items in one slot of the panel: one item alone, two or three stacked above each other.
    /// </summary>
    public class StackMenuItem : IMenuItem
    {
        public string Name { get; set; }

        public List<IMenuItem> Items { get; set; } = new List<IMenuItem>();

        public bool UseMenuItemLargeImage { get; set; }

        public bool ShowMenuItemTitle { get; set; }
    }
}
