using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.Forms.ChartParser
{
    /// <summary>
    /// Shows the picture of a chart; the user picks the chart frame and the points read for each
    /// family type.
    /// </summary>
    public class ImageValueReader : Form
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
