/*
 * Code-behind with no logic of its own; the constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using BrinoNo.Revit.Excel2R.UI.ViewModel;

namespace BrinoNo.Revit.Excel2R.UI.Views.Create
{
    /// <summary>
    /// Interaction logic for SelectExcelFileView.xaml
    /// </summary>
    public partial class SelectExcelFileView : UserControl
    {
        public SelectExcelFileView()
        {
            this.InitializeComponent();
        }
    }
}
