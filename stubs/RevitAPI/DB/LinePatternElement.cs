// Stand-in for Revit's Autodesk.Revit.DB.LinePatternElement: a named line pattern (dash, dot...) of a document.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LinePatternElement : Element
    {
        internal LinePatternElement() { }

        public static LinePatternElement GetLinePatternElementByName(Document document, string name)
        {
            return document?.AllElements.OfType<LinePatternElement>().FirstOrDefault(x => x.Name == name);
        }

        public static ElementId GetSolidPatternId() => new ElementId(-3000010);
    }
}
