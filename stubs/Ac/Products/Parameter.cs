// Stand-in for the maker's Ac.Products.Parameter: one key and value of a package or component definition.
namespace Ac.Products
{
    public class Parameter
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
