namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// How configured views are named: the element's name (its mark, or the name given to a
    /// stack), the separator, the view's name.
    /// </summary>
    public class ViewNameSettings
    {
        public string Separator { get; set; } = " - ";
    }
}
