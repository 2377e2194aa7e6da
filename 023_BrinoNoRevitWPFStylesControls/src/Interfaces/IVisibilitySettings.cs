/*
 * Declares ten read-write Visibility properties, one for each editor part, so a view model can
 * show or hide each part and bindings can follow it.
 */
using System.Windows;

namespace BrinoNo.Revit.WPFStyles.Interfaces
{
    /// <summary>
    /// Which parts of a numbering-part editor are shown.
    /// </summary>
    public interface IVisibilitySettings
    {
        Visibility SplitByVisible { get; set; }
        Visibility TakeMemberVisible { get; set; }
        Visibility TakeSymbolsVisible { get; set; }
        Visibility RemoveSymbolsVisible { get; set; }
        Visibility LettersVisible { get; set; }
        Visibility StartNrVisible { get; set; }
        Visibility UnitsVisible { get; set; }
        Visibility PrefixVisible { get; set; }
        Visibility SuffixVisible { get; set; }
        Visibility LineBreakVisible { get; set; }
    }
}
