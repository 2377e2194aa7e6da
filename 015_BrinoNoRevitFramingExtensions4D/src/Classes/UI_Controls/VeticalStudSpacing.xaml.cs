/*
 * WPF user control that adds no behavior beyond its XAML layout.
 */
using System.Windows.Controls;
namespace BrinoNo.Revit.FramingExtensions4D.Classes.UI_Controls;

public partial class VeticalStudSpacing : UserControl {

    public VeticalStudSpacing() {

        // Loads the elements declared in the paired XAML markup.
        InitializeComponent();
    }

}
