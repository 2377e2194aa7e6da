namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The steps of a numbering setup, in the order they are chosen.
    /// </summary>
    public enum SortAndNumberingType
    {
        SortFrameHosts,
        SortFrameElements,
        SortFrameParts,
        SortFrameDetails,
        SortStrConnectionsByMark
    }

    /// <summary>
    /// A step of a numbering setup as the user picked it.
    /// </summary>
    public class MultiSelectSortNumberItemModel
    {
        public SortAndNumberingType Item { get; set; }
    }

    /// <summary>
    /// A saved configuration offered for choice, named by its id and name.
    /// </summary>
    public class PersistableConfigurationSelectItemModel
    {
        public BrinoNo.Common.Model.DisplayModel Item { get; set; } = new BrinoNo.Common.Model.DisplayModel();

        public bool IsSelected { get; set; }
    }
}
