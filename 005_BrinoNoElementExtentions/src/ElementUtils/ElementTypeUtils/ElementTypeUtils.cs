/*
 * Turns an element type's preview bitmap into a frozen WPF image. The bitmap is encoded as PNG
 * into memory and decoded from that stream, and any failure gives null.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils.ElementTypeUtils
{
    public static class ElementTypeUtils
    {
        /// <summary>
        /// The type's preview as a WPF image, or null when the type has none.
        /// </summary>
        public static ImageSource GetPreviewImage(ElementType elementType, System.Drawing.Size size)
        {
            if (elementType == null) return null;
            try {
                using (Bitmap bitmap = elementType.GetPreviewImage(size)) {
                    if (bitmap == null) return null;
                    using (var stream = new MemoryStream()) {
                        bitmap.Save(stream, ImageFormat.Png);
                        // Save leaves the stream at its end, so it is rewound before the decoder
                        // reads it.
                        stream.Position = 0;
                        var image = new BitmapImage();
                        image.BeginInit();
                        // OnLoad decodes everything during EndInit, so the image stays usable
                        // after the using block disposes the stream.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = stream;
                        image.EndInit();
                        // A frozen image is read-only and can be used from other threads.
                        image.Freeze();
                        return image;
                    }
                }
            }
            catch { return null; }
        }
    }
}
