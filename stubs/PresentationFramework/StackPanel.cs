// Stand-in for WPF's System.Windows.Controls.StackPanel at run time under Mono: only the type, so that classes holding
// one in a field can load; none can be made.
namespace System.Windows.Controls
{
    public class StackPanel
    {
        internal StackPanel() { }
    }
}
