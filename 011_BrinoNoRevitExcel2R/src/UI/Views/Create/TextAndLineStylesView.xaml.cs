/*
 * Code-behind with no logic of its own; the constructor only loads the control's XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using BrinoNo.Revit.Excel2R.UI.ViewModel;

namespace BrinoNo.Revit.Excel2R.UI.Views.Create
{
    /// <summary>
    /// Interaction logic for TextAndLineStylesView.xaml
    /// </summary>
    public partial class TextAndLineStylesView: UserControl
    {
        public TextAndLineStylesView()
        {
            this.InitializeComponent();
        }
    }
}
