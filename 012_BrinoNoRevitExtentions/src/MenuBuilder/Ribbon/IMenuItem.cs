namespace BrinoNo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// An entry the menu builder places on its panel: a button, a stack, a pulldown or a separator.
    /// </summary>
    public interface IMenuItem
    {
        string Name { get; }
    }
}
