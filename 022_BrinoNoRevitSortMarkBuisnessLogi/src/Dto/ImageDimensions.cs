namespace BrinoNo.Revit.SortMark.Dto
{
    /// <summary>
    /// Width and height of a generated image in pixels.
    /// </summary>
    public class ImageDimensions
    {
        public int W { get; set; }
        public int H { get; set; }
    }
}
