using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static partial class TransformationUtils
    {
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
