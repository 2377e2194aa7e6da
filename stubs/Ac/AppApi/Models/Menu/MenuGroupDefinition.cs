// Stand-in for the maker's definition of a dock menu group (its caption).
namespace Ac.AppApi.Models.Menu
{
    public class MenuGroupDefinition
    {
        public string Text { get; set; }
    }
}
