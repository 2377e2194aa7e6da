using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    /// <summary>
    /// Finds the elements near a member's end.
    /// </summary>
    public interface IElementNeaerPointDetector
    {
        IEnumerable<Element> GetElementsNearEnd(XYZ location, Document doc, ElementId exclude);
    }
}
