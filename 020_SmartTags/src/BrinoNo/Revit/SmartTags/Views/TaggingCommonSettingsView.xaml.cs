/*
 * WPF user control code-behind that only loads its layout defined in markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrinoNo.Revit.SmartTags.Views
{
    /// <summary>
    /// Interaction logic for TaggingCommonSettingsView.xaml
    /// </summary>
    public partial class TaggingCommonSettingsView : UserControl
    {
        public TaggingCommonSettingsView()
        {
            // Creates the elements declared in markup and connects any named ones to fields.
            InitializeComponent();
        }
    }
}
