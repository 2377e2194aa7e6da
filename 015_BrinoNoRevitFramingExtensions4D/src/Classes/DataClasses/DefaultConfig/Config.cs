namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The choices of the framing configuration.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Where the stud spacing starts along a wall: from its start, its end, both ends, both
        /// ends free, centred on the first or last stud, on an element or on a spacing in the
        /// middle.
        /// </summary>
        public enum SpacingType
        {
            Start,
            End,
            Both,
            FreeBoth,
            FirstCentered,
            LastCentered,
            ElementInCenter,
            SpacingInCenter
        }

        /// <summary>
        /// The kind of framing a configuration makes.
        /// </summary>
        public enum ConfigurationType
        {
            Wood,
            WoodLog,
            Siding,
            VerticalSiding,
            Batting
        }
    }
}
