/*
 * WPF user control code-behind with no logic beyond loading its markup layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrinoNo.Revit.SmartTags.Views
{
    /// <summary>
    /// Interaction logic for TaggingDetailsView.xaml
    /// </summary>
    public partial class TaggingRuleDetailsView : UserControl
    {
        public TaggingRuleDetailsView()
        {
            // Builds the elements declared in markup.
            InitializeComponent();
        }
    }
}
