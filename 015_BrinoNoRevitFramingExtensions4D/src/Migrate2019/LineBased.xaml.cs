/*
 * Code-behind that only loads this user control's XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using BrinoNo.GlobalConstants;

namespace BrinoNo.Revit.FramingExtensions4D.Migrate2019
{
    /// <summary>
    /// Interaction logic for LineBased.xaml
    /// </summary>
    public partial class LineBased : UserControl
    {
        public LineBased()
        {
            this.InitializeComponent();
        }
    }
}
