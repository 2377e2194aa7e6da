// Stand-in for WPF's System.Windows.Controls.ComboBox at run time under Mono: only the type, so that windows holding
// one in a field can load; none can be made.
namespace System.Windows.Controls
{
    public class ComboBox
    {
        internal ComboBox() { }
    }
}
