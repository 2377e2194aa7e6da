// Stand-in for the maker's package definition: the id, name and major version a package is known by.
namespace Ac.Products
{
    public class PackageDefinition
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int VersionMajor { get; set; }
    }
}
