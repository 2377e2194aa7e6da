using System.Windows;
using System.Windows.Media.Imaging;

namespace BrinoNo.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// The configuration window: its content is the view model it is given, shown through the
    /// templates of its resources; OK closes it with a true result.
    /// </summary>
    public partial class TreeConfigMainWindow : Window, ITreeConfigView
    {
        public TreeConfigMainWindow(string windowGuid, bool resizable, BitmapImage icon)
        {
            InitializeComponent();
            Uid = windowGuid;
            ResizeMode = resizable ? ResizeMode.CanResize : ResizeMode.NoResize;
            Icon = icon;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
