/*
 * WPF user control code-behind with no logic beyond loading its XAML.
 */
using System.Windows.Controls;

namespace BrinoNo.Revit.SmartTags.Views
{
    /// <summary>
    /// CommonSettings.xaml 的交互逻辑
    /// </summary>
    public partial class CommonSettings : UserControl
    {
        public CommonSettings()
        {
            // Generated method that builds the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
