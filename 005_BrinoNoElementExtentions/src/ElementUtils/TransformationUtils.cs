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

        public static void RotateElement(Element element, Line axis, double angle, bool regenerate)
        {
            ElementTransformUtils.RotateElement(element.Document, element.Id, axis, angle);
            if (regenerate)
                element.Document.Regenerate();
        }

        /// <summary>
        /// Turns the instance about the vertical through its point so that its hand runs along the
        /// line, and then by the angle more.
        /// </summary>
        public static void RotateFamilyInstanceAlongLocationLineAndHandOrientation(Autodesk.Revit.UI.UIApplication uiApp, Line line, FamilyInstance familyInstance, double angle)
        {
            XYZ point = (familyInstance.Location as LocationPoint)?.Point;
            if (line == null || point == null)
                return;
            Line axis = Line.CreateUnbound(point, XYZ.BasisZ);
            RotateElement(familyInstance, axis, familyInstance.HandOrientation.AngleOnPlaneTo(line.Direction, XYZ.BasisZ) + angle, true);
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
