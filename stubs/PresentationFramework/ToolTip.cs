// Stand-in for WPF's System.Windows.Controls.ToolTip at run time under Mono: a tooltip made and filled by code
// (such as the tooltips of menu actions); it is never shown.
namespace System.Windows.Controls
{
    public class ToolTip : ContentControl
    {
    }
}
