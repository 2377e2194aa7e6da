/*
 * Code-behind for a user control that does nothing beyond loading its XAML-defined layout.
 */
using System.Windows.Controls;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    public partial class ManageRepositoriesVerticalView : UserControl
    {
        public ManageRepositoriesVerticalView()
        {
            InitializeComponent();

        }
    }
}
