using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static partial class TransformationUtils
    {
        /// <summary>
        /// Moves the element by the vector inside the open transaction, regenerating after when
        /// asked.
        /// </summary>
        public static void MoveElement(Element element, XYZ translation, bool regenerate)
        {
            ElementTransformUtils.MoveElement(element.Document, element.Id, translation);
            if (regenerate)
                element.Document.Regenerate();
        }
    }
}
