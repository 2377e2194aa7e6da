// Stand-in for the maker's installed component: a component of an installed package with the folder of its content library.
namespace Ac.Products
{
    public class InstalledComponent
    {
        public Component Component { get; set; }

        public InstalledPackage Package { get; set; }

        /// <summary>
        /// The content library folder; a relative path is taken from the package folder.
        /// </summary>
        public string LibraryLocation { get; set; }
    }
}
