namespace BrinoNo.Global
{
    public static class GlobalConstants
    {
        /// <summary>
        /// The raster image file extensions the tools look for, in order of preference.
        /// </summary>
        public static readonly string[] ImageExtentions = { ".png", ".jpg", ".jpeg", ".bmp", ".tif", ".tiff", ".gif" };
    }
}
