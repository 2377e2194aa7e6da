/*
 * WPF user control code-behind whose only work is loading its XAML layout.
 */
using System.Windows.Controls;

namespace BrinoNo.Revit.SmartTags.Views
{
    /// <summary>
    /// PositionCorrection.xaml 的交互逻辑
    /// </summary>
    public partial class PositionCorrection : UserControl
    {
        public PositionCorrection()
        {
            // Creates the child controls and bindings that the paired XAML declares.
            InitializeComponent();
        }
    }
}
