using System.Windows;
using System.Windows.Controls;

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
        }
    }
}
