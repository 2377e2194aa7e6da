using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    public partial class ConfigSelectionMainView : Window
    {
        /// <summary>
        /// Callers fill and read the public cbConfigs; Enter triggers OK, Escape Cancel.
        /// </summary>
        public ConfigSelectionMainView()
        {
            InitializeComponent();
            if (WindowIcon != null) { Icon = WindowIcon; }
        }

        /// <summary>
        /// Shared by all instances and applied only in the constructor.
        /// </summary>
        public static ImageSource WindowIcon { get; set; }
    }
}
