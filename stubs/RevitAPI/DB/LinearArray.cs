// Stand-in for Revit's Autodesk.Revit.DB.LinearArray: copies elements in a row at equal steps.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LinearArray : Element
    {
        internal LinearArray() { }

        /// <summary>
        /// count members in all, the originals being the first: count - 1 copies, each moved one
        /// more step (translation, or translation divided among the members when the anchor is the
        /// last). Returns the ids of the copies, the set of each step in order.
        /// </summary>
        public static ICollection<ElementId> ArrayElementsWithoutAssociation(Document document, View view, ICollection<ElementId> elementIds,
            int count, XYZ translation, ArrayAnchorMember anchorMember)
        {
            document.CheckModifiable();
            if (count < 2) throw new Autodesk.Revit.Exceptions.ArgumentException("The count must be at least 2.", nameof(count));
            if (elementIds == null || elementIds.Count == 0) throw new Autodesk.Revit.Exceptions.ArgumentException("No elements to array.", nameof(elementIds));
            XYZ step = anchorMember == ArrayAnchorMember.Last ? translation / (count - 1) : translation;
            List<Element> sources = elementIds.Select(id => document.GetElement(id)
                ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.", nameof(elementIds))).ToList();
            var copies = new List<ElementId>();
            for (int i = 1; i < count; i++)
                foreach (Element source in sources)
                    copies.Add(ElementTransformUtils.Copy(source, document, step * i, null).Id);
            return copies;
        }
    }
}
