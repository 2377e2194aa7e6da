/*
 * Keeps five connection settings, for start and end and for free ends, and gives each its
 * localized caption.
 */
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// How parts end at the start and end of a wall and at its free ends.
    /// </summary>
    public class FreeEndConnectionSet
    {
        /// <summary>
        /// Each setting is created with the set, so InitDisplayAttributes can write captions
        /// without checks; one set to null would make that call throw.
        /// </summary>
        public PartConnectionSettings StartEndConnectionSheatingSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings StartEndConnectionInnerSheatingSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings StartEndConnectionOuterSheatingSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings FreeEndConnectionSheatingSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings FreeEndEndConnectionSheatingSettings { get; set; } = new PartConnectionSettings();

        /// <summary>
        /// Sets only DisplayName; no DisplayImage is set here, unlike the corner connections.
        /// Captions are looked up on each call, so they follow the language in use when it runs.
        /// </summary>
        public void InitDisplayAttributes()
        {
            StartEndConnectionSheatingSettings.DisplayName = Ac.Mui.Localization.GetString("globalCaptionStartEndConnection");
            StartEndConnectionInnerSheatingSettings.DisplayName = Ac.Mui.Localization.GetString("globalCaptionStartEndConnectionInnerSheathing");
            StartEndConnectionOuterSheatingSettings.DisplayName = Ac.Mui.Localization.GetString("globalCaptionStartEndConnectionOuterSheathing");
            FreeEndConnectionSheatingSettings.DisplayName = Ac.Mui.Localization.GetString("globalCaptionFreeEndStart");
            FreeEndEndConnectionSheatingSettings.DisplayName = Ac.Mui.Localization.GetString("globalCaptionFreeEndEnd");
        }
    }
}
