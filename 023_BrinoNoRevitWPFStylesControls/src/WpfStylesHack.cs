namespace BrinoNo.Revit.WPFStyles
{
    /// <summary>
    /// Creating one loads this assembly into the host's domain, so that pack URIs naming
    /// BrinoNo.Revit.WPFStyles resolve before any of its resources are used.
    /// </summary>
    public class WpfStylesHack
    {
        public WpfStylesHack()
        {
        }
    }
}
