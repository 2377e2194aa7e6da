namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
    /// <summary>
    /// How studs are placed between openings close to each other.
    /// </summary>
    public class StudsBetweenOpeningOptions
    {
    }
}
