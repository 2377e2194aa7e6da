using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class TransformationUtils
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

        /// <summary>
        /// Moves the element by the vector; false when Revit refuses (pinned, no location).
        /// </summary>
        public static bool Move(Document document, Element element, XYZ translation)
        {
            try
            {
                ElementTransformUtils.MoveElement(document, element.Id, translation);
                return true;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                return false;
            }
        }
    }
}
