/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout through
 * InitializeComponent when constructed.
 */
using System.Windows.Controls;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.UI.Views
{
    /// <summary>
    /// Логика взаимодействия для NumberingPartSelectionView.xaml
    /// </summary>
    public partial class NumberingPartSelectionView : System.Windows.Controls.UserControl
    {
      
        public NumberingPartSelectionView()
        {
            InitializeComponent();
        }
    }
}
