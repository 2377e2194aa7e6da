namespace BrinoNo.Wpf.UI
{
    /// <summary>
    /// The styles loader under the name the smart views windows use.
    /// </summary>
    public class WpfStylesHack : BrinoNo.Revit.WPFStyles.WpfStylesHack
    {
    }
}
