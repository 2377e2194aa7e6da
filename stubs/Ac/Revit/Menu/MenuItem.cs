// Stand-in for the maker's Ac.Revit.Menu.MenuItem: an entry of a menu panel or drop-down (command, drop-down or separator).
namespace Ac.Revit.Menu
{
    public abstract class MenuItem
    {
        protected MenuItem(string id, string text)
        {
            Id = id;
            Text = text;
        }

        public string Id { get; }

        public string Text { get; set; }
    }
}
