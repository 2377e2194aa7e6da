/*
 * Holds one caption group for the inner sheathing and one for the outer sheathing.
 * InitDisplayAttributes fills in their localized captions and picture keys.
 */
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// A setting made once for the inner and once for the outer sheathing.
    /// </summary>
    public class SheathingSidesSettings
    {
        public UiGroupCaption InnerSheathing { get; set; } = new UiGroupCaption();

        public UiGroupCaption OuterSheathing { get; set; } = new UiGroupCaption();

        /// <summary>
        /// UiGroupCaption skips captions and pictures in XML serialization, so a loaded
        /// configuration shows none of them until this runs.
        /// </summary>
        public void InitDisplayAttributes()
        {
            InnerSheathing.DisplayName = Ac.Mui.Localization.GetString("globalCaptionInnerSheating");
            InnerSheathing.DisplayImage = "1";
            OuterSheathing.DisplayName = Ac.Mui.Localization.GetString("globalCaptionOuterSheating");
            OuterSheathing.DisplayImage = "2";
        }
    }
}
