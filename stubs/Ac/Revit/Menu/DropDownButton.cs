// Stand-in for the maker's Ac.Revit.Menu.DropDownButton: a ribbon pulldown holding commands and separators.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Revit.UI;

namespace Ac.Revit.Menu
{
    public class DropDownButton : MenuItem
    {
        public DropDownButton(string id, string text) : base(id, text) { }

        public List<MenuItem> Items { get; } = new List<MenuItem>();

        public Bitmap Image { get; set; }

        public Bitmap LargeImage { get; set; }

        public string ToolTip { get; set; }

        public PulldownButton CreatedButton { get; internal set; }
    }
}
