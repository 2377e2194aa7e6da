using System;

namespace BrinoNo.WorkshopDrawings.Image
{
    /// <summary>
    /// How the images of rebar shapes are drawn, and the rebar parameter they are set on.
    /// </summary>
    [Serializable]
    public class ImageGeneratorOptions
    {
        /// <summary>
        /// Width and height of an image in pixels.
        /// </summary>
        public int ImageSize { get; set; } = 256;

        /// <summary>
        /// Width of the drawn bar in pixels.
        /// </summary>
        public int LineWidth { get; set; } = 3;

        /// <summary>
        /// The image parameter of the rebar the image is set on.
        /// </summary>
        public string ParameterName { get; set; } = "Image";
    }
}
