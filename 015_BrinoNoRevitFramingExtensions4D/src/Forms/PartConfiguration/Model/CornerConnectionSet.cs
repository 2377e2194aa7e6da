namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The corner connections of an L or V join: for parts the outer and the inner corner, for
    /// sheathing each corner with its inner and its outer sheathing.
    /// </summary>
    public class CornerConnectionSet
    {
        public CornerConnectionSettings OuterCorner { get; set; } = new CornerConnectionSettings();

        public CornerConnectionSettings InnerCorner { get; set; } = new CornerConnectionSettings();

        public CornerConnectionSettings OuterCornerInnerSheatingSettings { get; set; } = new CornerConnectionSettings();

        public CornerConnectionSettings OuterCornerOuterSheatingSettings { get; set; } = new CornerConnectionSettings();

        public CornerConnectionSettings InnerCornerInnerSheatingSettings { get; set; } = new CornerConnectionSettings();

        public CornerConnectionSettings InnerCornerOuterSheatingSettings { get; set; } = new CornerConnectionSettings();

        public void InitDisplayAttributes(bool isV)
        {
            foreach (var corner in new[] { OuterCorner, InnerCorner, OuterCornerInnerSheatingSettings, OuterCornerOuterSheatingSettings, InnerCornerInnerSheatingSettings, InnerCornerOuterSheatingSettings })
            {
                corner.InitDisplayAttributes(isV);
            }
        }
    }
}
