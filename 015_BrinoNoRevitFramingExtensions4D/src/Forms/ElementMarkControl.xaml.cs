/*
 * Shows the stud mark parameters of a mark configuration in a data grid.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ElementMarkControl.xaml
    /// </summary>
    public partial class ElementMarkControl : UserControl
    {
        public ElementMarkControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent creates dataGrid1 before
        /// its ItemsSource is set; otherwise the field would still be null.
        /// </summary>
        public ElementMarkControl(MarkConfig markConf) : this()
        {
            this.dataGrid1.ItemsSource = markConf.StudsMarkParameters;
        }
    }
}
