namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Stud.PlateSplitter.SplitOptions
{
    /// <summary>
    /// How noggings are kept clear of plates.
    /// </summary>
    public class NoggingToPlateLimits
    {
    }

    /// <summary>
    /// The answers given in advance to the questions framing asks.
    /// </summary>
    public class ResolveFramingQuestionsOptions
    {
    }
}
