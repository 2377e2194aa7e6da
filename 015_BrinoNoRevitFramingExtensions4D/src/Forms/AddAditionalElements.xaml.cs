/*
 * WPF window code-behind; its constructor only loads the XAML-defined layout.
 */
using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Forms;

public partial class AddAditionalElements : Window
{
    public AddAditionalElements()
    {
        InitializeComponent();
    }
}
