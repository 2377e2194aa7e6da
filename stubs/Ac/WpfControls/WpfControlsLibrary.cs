// Stand-in for the maker's Ac.WpfControls library: TaggingRule imports the namespace and calls none of its members.
namespace Ac.WpfControls
{
    public static class WpfControlsLibrary
    {
    }
}
