/*
 * A plain tree view tab that holds only a caption and a tag, with no images or mouse handling.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class TreeWindowTab : TreeViewTabProviderBase
    {
        public TreeWindowTab(string displayName, string tag)
        {
            TAG = tag;
            DisplayName = displayName;
        }
    }
}
