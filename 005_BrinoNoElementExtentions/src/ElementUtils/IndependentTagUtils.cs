/*
 * Tags an element in a view through a reference to the whole element, passing leader, mode,
 * orientation and head position straight to IndependentTag.Create.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class IndependentTagUtils
    {
        public static IndependentTag CreateTag(Document document, View view, Element element, bool addLeader, TagMode tagMode,
            TagOrientation tagOrientation, XYZ headPosition)
        {
            return IndependentTag.Create(document, view.Id, new Reference(element), addLeader, tagMode, tagOrientation, headPosition);
        }
    }
}
