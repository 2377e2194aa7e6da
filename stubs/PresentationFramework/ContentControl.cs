// Stand-in for WPF's System.Windows.Controls.ContentControl at run time under Mono: a control's content, kept and
// handed back; nothing is drawn.
namespace System.Windows.Controls
{
    public class ContentControl
    {
        public object Content { get; set; }
    }
}
