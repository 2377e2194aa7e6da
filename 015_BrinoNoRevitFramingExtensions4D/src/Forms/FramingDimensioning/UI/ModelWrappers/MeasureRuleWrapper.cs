using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// A dimensioning rule as its detail pages edit it.
    /// </summary>
    public class MeasureRuleWrapper
    {
        public MeasureRuleWrapper(MeasureRule model)
        {
            Model = model;
        }

        public MeasureRule Model { get; }
    }
}
