// Stand-in for WPF's PresentationFramework assembly at run time under Mono, which has no WPF: only the
// Window type with its Closed event and Close, so that classes holding a window in a field can load and run
// while they hold none (and the multi-value converter interface). No window can be made or shown.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Window
    {
        internal Window() { }

        public event EventHandler Closed;

        public void Close() { }
    }
}
