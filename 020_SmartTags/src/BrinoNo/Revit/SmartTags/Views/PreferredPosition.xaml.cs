/*
 * WPF user control code-behind that adds no behaviour beyond its XAML.
 */
using System.Windows.Controls;

namespace BrinoNo.Revit.SmartTags.Views
{
    /// <summary>
    /// PreferredPosition.xaml 的交互逻辑
    /// </summary>
    public partial class PreferredPosition : UserControl
    {
        public PreferredPosition()
        {
            // Must run before any named XAML element is accessed.
            InitializeComponent();
        }
    }
}
