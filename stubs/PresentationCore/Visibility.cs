// Stand-in for WPF's System.Windows.Visibility at run time under Mono: whether an element is shown, so that view
// models with a visibility property load.
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible,
        Hidden,
        Collapsed
    }
}
