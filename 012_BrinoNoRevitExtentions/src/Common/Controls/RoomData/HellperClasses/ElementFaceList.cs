/*
 * Holds ElementFace entries in a public list; the three-argument Add builds an ElementFace from an
 * element, a face and a material name, passing null as its fourth argument.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public class ElementFaceList
    {
        public List<ElementFace> ElementFaces;

        public ElementFaceList()
        {
            ElementFaces = new List<ElementFace>();
        }

        public void Add(ElementFace ef)
        {
            ElementFaces.Add(ef);
        }

        public void Add(Element element, Face face, string materialName)
        {
            ElementFaces.Add(new ElementFace(element, face, materialName, null));
        }
    }
}
