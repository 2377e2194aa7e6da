// Stand-in for Revit's Autodesk.Revit.UI.RibbonButton: a ribbon item with a small and a large image.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonButton : RibbonItem
    {
        private object _image;
        private object _largeImage;

        internal RibbonButton(ButtonData data, RibbonItemType itemType, RibbonPanel panel) : base(data, itemType, panel)
        {
            ItemText = data.Text;
            _image = data.ImageObject;
            _largeImage = data.LargeImageObject;
        }

        public ImageSource Image
        {
            get => (ImageSource)_image;
            set => _image = value;
        }

        public ImageSource LargeImage
        {
            get => (ImageSource)_largeImage;
            set => _largeImage = value;
        }

        internal bool HasImage => _image != null;

        internal bool HasLargeImage => _largeImage != null;
    }
}
