using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The direction an element runs along in the view with the given normal: the direction of its
    /// location line, in the coordinates of the document it is seen from; none for an element
    /// placed by a point.
    /// </summary>
    public class ElementDirectionProvider
    {
        public ElementDirectionProvider(XYZ viewNormal)
        {
        }

        public XYZ Provide(ElementOrLinkedElement element)
        {
            if (element?.Element?.Location is LocationCurve locationCurve && locationCurve.Curve is Line line)
                return element.Transform.OfVector(line.Direction);

            return null;
        }
    }
}
