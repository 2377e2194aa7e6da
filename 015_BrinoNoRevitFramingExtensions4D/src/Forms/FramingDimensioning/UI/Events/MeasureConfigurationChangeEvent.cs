using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    /// <summary>
    /// Published when another dimensioning configuration is to be edited.
    /// </summary>
    public class MeasureConfigurationChangeEvent : PubSubEvent<MeasureConfigurationWrapper>
    {
    }
}
