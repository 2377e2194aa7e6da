// Stand-in for the maker's Ac.Revit.Menu.Command: a ribbon button that runs an IExternalCommand class of an assembly file.
using System.Drawing;
using Autodesk.Revit.UI;

namespace Ac.Revit.Menu
{
    public class Command : MenuItem
    {
        public Command(string id, string text, string assemblyPath, string className, Bitmap image) : base(id, text)
        {
            AssemblyPath = assemblyPath;
            ClassName = className;
            Image = image;
        }

        public string AssemblyPath { get; }

        public string ClassName { get; }

        public Bitmap Image { get; set; }

        public Bitmap LargeImage { get; set; }

        public string ToolTip { get; set; }

        public PushButton CreatedButton { get; internal set; }
    }
}
