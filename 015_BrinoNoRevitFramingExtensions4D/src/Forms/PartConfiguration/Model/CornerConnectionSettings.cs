using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// How the parts of the two layers meeting at a corner connect.
    /// </summary>
    public class CornerConnectionSettings
    {
        public PartConnectionSettings LConnectionFirstLayerSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings LConnectionSecondLayerSettings { get; set; } = new PartConnectionSettings();

        /// <summary>
        /// The captions and the hover pictures of the two layers, those of a V connection when isV.
        /// </summary>
        public void InitDisplayAttributes(bool isV)
        {
            var prefix = isV ? "V" : "L";
            LConnectionFirstLayerSettings.DisplayName = Ac.Mui.Localization.GetString("globalCaption" + prefix + "ConnectedWall");
            LConnectionSecondLayerSettings.DisplayName = Ac.Mui.Localization.GetString("globalCaption" + prefix + "ConnectedWallSecondLayer");
            LConnectionFirstLayerSettings.DisplayImage = prefix + "1";
            LConnectionSecondLayerSettings.DisplayImage = prefix + "2";
        }
    }
}
