using System;

namespace BrinoNo.WorkshopDrawings.Image
{
    [Serializable]
    public class ImageGeneratorOptions
    {
    }
}
