namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A rule that places tags on the elements it measures.
    /// </summary>
    public interface IRuleTaggingMeasure
    {
    }
}
