namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    /// <summary>
    /// The further options of how a frame's plates are placed.
    /// </summary>
    public class PlateAdditionalSettings
    {
    }
}
