// Stand-in for WPF's System.Windows.Controls.Button at run time under Mono: only the type, so that windows holding
// one in a field can load; none can be made.
namespace System.Windows.Controls
{
    public class Button
    {
        internal Button() { }
    }
}
