namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The special layout of a part: how it is split.
    /// </summary>
    public class PartSplitSettings
    {
        public SplitExtentions.SplitSettings SplitS { get; set; }
    }
}
