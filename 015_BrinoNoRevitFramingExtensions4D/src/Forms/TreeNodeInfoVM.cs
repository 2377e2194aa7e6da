/*
 * Holds the display data for one tree node: a name, an image resource string, a preview image
 * resource string, a visibility flag and a free tag string, all set through the constructor and
 * replaceable afterwards.
 */
using BrinoNo.Revit.WPFStyles.ViewModels;


namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class TreeNodeInfoVM
    {
        #region >Private, protected<

        private string _displayName;

        private string _resourceImage;

        /// <summary>
        /// Starts true and the constructor never sets it, so every new node is visible until
        /// IsVisible is assigned false.
        /// </summary>
        private bool _isVisible = true;
        private string _previewResourceImage;
        #endregion




        public string PreviewResourceImage
        {
            get { return _previewResourceImage; }
            set { _previewResourceImage = value; }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
            }
        }

        public string ResourceImage
        {
            get { return _resourceImage; }
            set
            {
                _resourceImage = value;
            }
        }

        /// <summary>
        /// This empty-string default is overwritten by the constructor with the tag argument as
        /// given, including null.
        /// </summary>
        public string TAG = "";

        #region >Ctor<

        /// <summary>
        /// Each argument is stored as passed, with no checks, so null or empty strings reach the
        /// properties unchanged.
        /// </summary>
        public TreeNodeInfoVM(string name, string imageResource,string tag, string previewImageResource)
        {
            _displayName = name;
            _resourceImage = imageResource;
            _previewResourceImage = previewImageResource;
            TAG = tag;
        }

        #endregion
    }
}
