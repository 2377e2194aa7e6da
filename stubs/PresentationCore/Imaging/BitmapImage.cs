// Stand-in for WPF's System.Windows.Media.Imaging.BitmapImage at run time under Mono: keeps the stream or
// address the image is made from.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
    }

    public enum BitmapCacheOption
    {
        Default,
        OnLoad,
        None
    }

    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }

        public Stream StreamSource { get; set; }

        public BitmapCacheOption CacheOption { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
