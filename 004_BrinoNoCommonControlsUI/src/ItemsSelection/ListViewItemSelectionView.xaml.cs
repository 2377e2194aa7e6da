/*
 * WPF user control code-behind whose only logic is loading the layout declared in its markup.
 */
#pragma warning disable
using System.Windows;
using System.Windows.Controls;

namespace BrinoNo.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// Interaction logic for ListViewItemSelectionView.xaml
    /// </summary>
    public partial class ListViewItemSelectionView : UserControl
    {
        public ListViewItemSelectionView()
        {
            // Builds the markup-defined content; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
