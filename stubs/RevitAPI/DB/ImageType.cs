// Stand-in for Revit's Autodesk.Revit.DB.ImageType: a raster image loaded into the project; its size is read from the file.
using System.IO;

namespace Autodesk.Revit.DB
{
    public class ImageType : ElementType
    {
        internal ImageType() { SetCategoryInternal(BuiltInCategory.OST_RasterImages); }

        public string Path { get; private set; }

        /// <summary>
        /// Width and height in feet at 72 dots per inch, as Revit sizes an image without a
        /// resolution.
        /// </summary>
        public static ImageType Create(Document document, ImageTypeOptions options)
        {
            if (options == null || string.IsNullOrEmpty(options.Path) || !File.Exists(options.Path))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The image file does not exist.", nameof(options));
            double width, height;
            using (var image = System.Drawing.Image.FromFile(options.Path))
            {
                width = image.Width / 72d / 12d;
                height = image.Height / 72d / 12d;
            }
            var type = new ImageType { Path = options.Path };
            type.SetNameInternal(System.IO.Path.GetFileName(options.Path));
            type.AddParameter(BuiltInParameter.RASTER_SYMBOL_FILENAME, "File", StorageType.String, options.Path, true);
            type.AddParameter(BuiltInParameter.RASTER_SYMBOL_WIDTH, "Width", StorageType.Double, width, true);
            type.AddParameter(BuiltInParameter.RASTER_SYMBOL_HEIGHT, "Height", StorageType.Double, height, true);
            return document.AddElement(type);
        }
    }
}
