namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.Forms.ChartParser
{
    /// <summary>
    /// The reader of a chart picture that a chart family type keeps; its Coordinates name what the
    /// next pick on the picture sets.
    /// </summary>
    public class ImageValueReader
    {
        /// <summary>
        /// What the next click on the picture sets.
        /// </summary>
        public enum Coordinates
        {
            None,
            ChartBottomLeft,
            ChartTopRight,
            ValueP0,
            ValueP1,
            TypePointForB
        }
    }
}
