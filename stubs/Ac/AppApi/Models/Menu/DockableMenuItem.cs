// Stand-in for the maker's Ac.AppApi.Models.Menu.DockableMenuItem: a dock menu entry that runs a command class of an assembly file.
using System.Drawing;

namespace Ac.AppApi.Models.Menu
{
    public class DockableMenuItem
    {
        public DockableMenuItem(string id, string text, string assemblyPath, string className)
            : this(id, text, assemblyPath, className, null) { }

        public DockableMenuItem(string id, string text, string assemblyPath, string className, Bitmap image)
        {
            Id = id;
            Text = text;
            AssemblyPath = assemblyPath;
            ClassName = className;
            Image = image;
        }

        public string Id { get; }

        public string Text { get; set; }

        public string AssemblyPath { get; }

        public string ClassName { get; }

        public Bitmap Image { get; set; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        public Bitmap ToolTipImage { get; set; }
    }
}
