// Stand-in for Revit's Autodesk.Revit.UI.ButtonData: what a ribbon button is made from (text and images).
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class ButtonData : RibbonItemData
    {
        private object _image;
        private object _largeImage;

        internal ButtonData(string name, string text) : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }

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

        internal object ImageObject => _image;

        internal object LargeImageObject => _largeImage;
    }
}
