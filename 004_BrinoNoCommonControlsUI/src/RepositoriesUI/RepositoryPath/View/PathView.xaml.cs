/*
 * WPF user control whose code-behind only loads its XAML-defined content on construction.
 */
using System.Windows.Controls;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryPath.View
{
    public partial class PathView : UserControl
    {
        public PathView()
        {
            InitializeComponent();
        }
    }
}
