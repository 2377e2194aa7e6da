using System.Windows;
using System.Windows.Controls;

namespace BrinoNo.Revit.SmartTags.Views
{
    /// <summary>
    /// Interaction logic for Leader.xaml
    /// </summary>
    public partial class Leader : UserControl
    {
        public Leader()
        {
            // Loads Leader.xaml; without this call the control shows nothing.
            InitializeComponent();
        }
    }
}
