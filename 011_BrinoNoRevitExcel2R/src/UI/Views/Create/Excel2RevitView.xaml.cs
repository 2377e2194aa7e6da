/*
 * Code-behind with no logic of its own; the constructor only loads the control's XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using BrinoNo.Revit.Excel2R.UI.ViewModel;
using BrinoNo.Revit.Excel2R.UI.Views.Create;


using BrinoNo.Revit.WPFStyles.Interfaces;

namespace BrinoNo.Revit.Excel2R.UI.Views.Create
{
    /// <summary>
    /// Interaction logic for ExcelView.xaml
    /// </summary>
    public partial class Excel2RevitView : UserControl
    {
        public Excel2RevitView()
        {
            this.InitializeComponent();
        }
    }
}
