/*
 * WPF user control whose code-behind holds no logic; its content and bindings come only from the
 * matching XAML.
 */
using BrinoNo.Revit.FramingExtensions4D.Core.CompoundFraming;
using System.Windows;
using System.Windows.Controls;
namespace BrinoNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Логика взаимодействия для FrameLayerTypeSelector.xaml
    /// </summary>
    public  partial class FrameLayerTypeSelector : UserControl
    {
        public FrameLayerTypeSelector()
        {
            // Builds the XAML-defined element tree, so named child elements are null until this
            // call returns.
            InitializeComponent();
        }
    }
}
