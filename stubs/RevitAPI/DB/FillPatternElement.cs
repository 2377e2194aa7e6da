// Stand-in for Revit's Autodesk.Revit.DB.FillPatternElement: the element holding a fill pattern of a document.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FillPatternElement : Element
    {
        private FillPattern _pattern = new FillPattern();

        internal FillPatternElement() { }

        public FillPattern GetFillPattern() => _pattern;

        public static FillPatternElement Create(Document document, FillPattern fillPattern)
        {
            if (fillPattern == null) throw new System.ArgumentNullException(nameof(fillPattern));
            if (string.IsNullOrWhiteSpace(fillPattern.Name)) throw new Autodesk.Revit.Exceptions.ArgumentException("The fill pattern has no name.", nameof(fillPattern));
            if (GetFillPatternElementByName(document, fillPattern.Target, fillPattern.Name) != null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The name is already in use.", nameof(fillPattern));
            var element = new FillPatternElement { _pattern = fillPattern };
            element.SetNameInternal(fillPattern.Name);
            return document.AddElement(element);
        }

        /// <summary>
        /// A null document gives null here, while Revit throws an ArgumentNullException for a null
        /// argument.
        /// </summary>
        public static FillPatternElement GetFillPatternElementByName(Document document, FillPatternTarget target, string name)
        {
            return document?.AllElements.OfType<FillPatternElement>().FirstOrDefault(x => x.Name == name && x._pattern.Target == target);
        }
    }
}
