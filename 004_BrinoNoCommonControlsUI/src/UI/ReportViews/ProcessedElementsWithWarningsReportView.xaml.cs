/*
 * A window whose whole layout comes from its XAML, loaded by InitializeComponent.
 */
using System.Windows;

namespace BrinoNo.CommonControls.UI.ReportViews
{
    public partial class ProcessedElementsWithWarningsReportView : Window
    {
        public ProcessedElementsWithWarningsReportView()
        {
            InitializeComponent();
        }
    }
}
