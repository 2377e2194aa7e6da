using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BrinoNo.Utilities
{
    /// <summary>
    /// WinForms bitmaps (resources) as images WPF windows show.
    /// </summary>
    public static class ImageUtils
    {
        public static ImageSource BitmapToImageSource(Bitmap bitmap)
        {
            return ToBitmapImage(bitmap);
        }

        /// <summary>
        /// The bitmap as PNG in a BitmapImage; null for no bitmap.
        /// </summary>
        public static BitmapImage ToBitmapImage(this Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }
            var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            return image;
        }
    }
}
