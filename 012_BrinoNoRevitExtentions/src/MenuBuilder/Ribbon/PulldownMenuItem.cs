using System.Collections.Generic;

namespace BrinoNo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// A button that drops down its push items.
    /// </summary>
    public class PulldownMenuItem : IMenuItem
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public List<IMenuItem> Items { get; set; } = new List<IMenuItem>();

        public bool UseSmallImagesForChildItems { get; set; }
    }
}
