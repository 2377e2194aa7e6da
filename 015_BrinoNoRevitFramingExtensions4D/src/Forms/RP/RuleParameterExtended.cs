namespace BrinoNo.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// A value of a rule parameter; the tags of the parameters that keep their own captions.
    /// </summary>
    public class RuleParameterExtended
    {
        public const string CustomDisplayName = nameof(CustomDisplayName);

        public const string CustomHeaderSill = nameof(CustomHeaderSill);

        public const string JoinedOpeningBottomTrimmer = nameof(JoinedOpeningBottomTrimmer);

        public const string JoinedTrimmerCustomType = nameof(JoinedTrimmerCustomType);

        public object ValueObject { get; set; }
    }
}
