namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The kinds of framing configuration and of stud spacing.
    /// </summary>
    public static class Config
    {
        public enum ConfigurationType
        {
            Wood,
            WoodLog,
            Siding,
            VerticalSiding,
            Batting
        }

        /// <summary>
        /// Where stud spacing is measured from: the frame's start, its end, both ends, or both ends
        /// with free first and last spacings.
        /// </summary>
        public enum SpacingType
        {
            Start,
            End,
            Both,
            FreeBoth
        }
    }
}
