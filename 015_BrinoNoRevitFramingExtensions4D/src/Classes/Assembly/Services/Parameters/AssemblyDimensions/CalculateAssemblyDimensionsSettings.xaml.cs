/*
 * Code-behind for a WPF user control; its constructor only loads the layout defined in the XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Services.Parameters.AssemblyDimensions
{
    /// <summary>
    /// Логика взаимодействия для CalculateAssemblyDimensionsSettings.xaml
    /// </summary>
    public partial class CalculateAssemblyDimensionsSettings : UserControl
    {
        public CalculateAssemblyDimensionsSettings()
        {
            // Builds the control's visual tree from its XAML markup.
            InitializeComponent();
        }
    }
}
