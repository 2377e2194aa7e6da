/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout, adding no behaviour
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;
using static BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.InsertDetailsCommand;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    /// <summary>
    /// Логика взаимодействия для ConfigurationGroupCombobox.xaml
    /// </summary>
    public partial class ConfigurationGroupCombobox : UserControl
    {
        public ConfigurationGroupCombobox()
        {
            // Builds the elements declared in the XAML; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
