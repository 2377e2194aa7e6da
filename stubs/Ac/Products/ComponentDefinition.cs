// Stand-in for the maker's component definition: the id and name a component is known by.
namespace Ac.Products
{
    public class ComponentDefinition
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
