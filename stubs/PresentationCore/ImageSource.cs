// Stand-in for WPF's PresentationCore assembly at run time under Mono, which has no WPF: only the image
// types that code holding or passing images uses (and Visibility); an image keeps the stream or address it was made from,
// nothing is decoded or drawn.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}
