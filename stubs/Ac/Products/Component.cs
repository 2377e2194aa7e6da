// Stand-in for the maker's Ac.Products.Component: a product component as its package definition describes it.
namespace Ac.Products
{
    public class Component
    {
        public ComponentDefinition Definition { get; set; } = new ComponentDefinition();

        public string DisplayName { get; set; }

        public ParameterList Parameters { get; set; } = new ParameterList();
    }
}
