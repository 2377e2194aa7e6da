namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A rule that dimensions reinforcement bars and tags them.
    /// </summary>
    public class RebarMeasureRule : MeasureRule, IRuleTaggingMeasure
    {
    }
}
