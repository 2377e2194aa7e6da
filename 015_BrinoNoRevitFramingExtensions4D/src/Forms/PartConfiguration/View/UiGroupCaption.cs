namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    /// <summary>
    /// The caption of a group of options in a configuration tab, with the pictures that show what
    /// the group sets.
    /// </summary>
    public class UiGroupCaption
    {
        public string DisplayName { get; set; }

        public string DisplayImage { get; set; }

        public string DisplayImageSecondary { get; set; }
    }
}
