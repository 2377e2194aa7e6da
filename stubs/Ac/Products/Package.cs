// Stand-in for the maker's Ac.Products.Package: an installed product package, its definition, version and components.
using System.Collections.Generic;

namespace Ac.Products
{
    public class Package
    {
        public PackageDefinition Definition { get; set; } = new PackageDefinition();

        public string DisplayName { get; set; }

        public int VersionMinor { get; set; }

        public int VersionBuild { get; set; }

        public List<Component> Components { get; set; } = new List<Component>();

        public ParameterList Parameters { get; set; } = new ParameterList();
    }
}
