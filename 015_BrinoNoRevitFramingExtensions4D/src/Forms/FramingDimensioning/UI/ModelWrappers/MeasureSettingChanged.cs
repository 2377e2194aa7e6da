using Prism.Events;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// Published on a rule's details when one of its dimensions is switched on or off.
    /// </summary>
    public class MeasureSettingChanged : PubSubEvent<bool>
    {
    }
}
