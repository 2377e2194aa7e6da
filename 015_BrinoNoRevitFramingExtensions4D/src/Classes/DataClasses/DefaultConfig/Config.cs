namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public static class Config
    {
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
