namespace BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces
{
    /// <summary>
    /// A tab of a configuration tree node: the data template is chosen by TAG, the tab shows Data.
    /// </summary>
    public interface ITreeViewTabProvider
    {
        string TAG { get; set; }

        string DisplayName { get; set; }

        object Data { get; set; }
    }
}
