using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.ElementExtentions;

namespace BrinoNo.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// The configuration window: its content is the view model it is given, shown through the
    /// templates of its resources; OK closes it with a true result. A tree window lists the
    /// configurations of a repository and shows the tabs of the chosen one.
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

        public DocumentContainer DocHolder { get; set; }

        public string HelpUrl { get; set; }

        /// <summary>
        /// Shows the nodes of the configuration's view model and the tabs of its first node.
        /// </summary>
        public void BindCurrentConfig(TreeWindowVM configVM)
        {
            treeView.ItemsSource = configVM?.TreeNodes;
            tc.ItemsSource = configVM?.TreeNodes.FirstOrDefault()?.TabsProvider;
            tc.Visibility = Visibility.Visible;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
