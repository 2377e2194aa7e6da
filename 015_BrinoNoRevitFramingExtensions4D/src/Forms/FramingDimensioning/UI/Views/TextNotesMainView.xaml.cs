/*
 * User control with code-behind that only calls InitializeComponent to load its XAML.
 */
#region Namespaces
using System.Windows.Controls;
#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views
{
  public partial class TextNotesMainView : UserControl
  {

    public TextNotesMainView()
    {
      InitializeComponent();
    }

  }
}
