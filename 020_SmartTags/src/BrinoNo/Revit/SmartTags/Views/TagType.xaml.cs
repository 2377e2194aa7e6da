using System.Windows;
using System.Windows.Controls;

namespace BrinoNo.Revit.SmartTags.Views
{
    /// <summary>
    /// Interaction logic for TagType.xaml
    /// </summary>
    public partial class TagType : UserControl
    {
        public TagType()
        {
            // Loads TagType.xaml; the control has no content until this runs.
            InitializeComponent();
        }
    }
}
