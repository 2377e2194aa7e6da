using Autodesk.Revit.UI;

namespace BrinoNo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// Makes the items of a builder's menu: a push item runs its command class from the builder's
    /// assembly, and its name is the key of its title and of its images.
    /// </summary>
    public class Menu
    {
        private readonly MenuBuilder _menuBuilder;

        public Menu(MenuBuilder menuBuilder)
        {
            _menuBuilder = menuBuilder;
        }

        public IMenuItem CreateStackMenuItem(StackMenuItem stackMenuItem)
        {
            return stackMenuItem;
        }

        public IMenuItem CreatePushItem<T>() where T : IExternalCommand
        {
            return CreatePushItem<T>(typeof(T).Name, null);
        }

        /// <summary>
        /// Without an image name the item's images are looked up by its name.
        /// </summary>
        public IMenuItem CreatePushItem<T>(string name, string imageName) where T : IExternalCommand
        {
            return new PushMenuItem(name, _menuBuilder.AssemblyLocation, typeof(T).FullName, imageName ?? name);
        }

        public IMenuItem CreateSeparator(string name)
        {
            return new SeparatorMenuItem(name);
        }
    }

    internal class PushMenuItem : IMenuItem
    {
        public PushMenuItem(string name, string assemblyLocation, string className, string imageName)
        {
            Name = name;
            AssemblyLocation = assemblyLocation;
            ClassName = className;
            ImageName = imageName;
        }

        public string Name { get; }

        public string AssemblyLocation { get; }

        public string ClassName { get; }

        public string ImageName { get; }
    }

    internal class SeparatorMenuItem : IMenuItem
    {
        public SeparatorMenuItem(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
