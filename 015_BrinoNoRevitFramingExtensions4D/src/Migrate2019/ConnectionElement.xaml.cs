/*
 * Code-behind for a user control that has no logic of its own beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrinoNo.Revit.FramingExtensions4D.Migrate2019
{
    /// <summary>
    /// Interaction logic for ConnectionElement.xaml
    /// </summary>
    public partial class ConnectionElement : UserControl
    {
        public ConnectionElement()
        {
            this.InitializeComponent();
        }
    }
}
