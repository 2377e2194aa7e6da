using BrinoNo.Revit.WPFStyles.Base;
using System.Xml.Serialization;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    /// <summary>
    /// The caption of a group of options in a configuration tab, with the pictures that show what
    /// the group sets. They are set for display, not saved.
    /// </summary>
    public class UiGroupCaption : BindableBase
    {
        [XmlIgnore]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public string DisplayImage { get; set; }

        [XmlIgnore]
        public string DisplayImageSecondary { get; set; }
    }
}
