using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.Extentions.MEP.Common
{
    /// <summary>
    /// Hangers and supports of MEP runs: the parameters they are set up by and what they are
    /// attached to.
    /// </summary>
    public class HangersManager
    {
        public const string FamilyRotated_ParameterName = "Family Rotated";
        public const string DeckSlope_ParameterName = "Deck Slope";
        public const string DistanceToDeck_ParameterName = "Distance To Deck";
        public const string DistanceToWall_ParameterName = "Distance To Wall";
        public const string Attachment_ParameterName = "Attached To";

        public HangersManager(UIApplication uiApp, string transactionName)
        {
        }

        /// <summary>
        /// Records on the hanger what it hangs from: the connection type (V or H) and the element.
        /// </summary>
        public static void AddNewAttachment(FamilyInstance hanger, PointAndElement attachment, string connectionType)
        {
            Parameter parameter = hanger.LookupParameter(Attachment_ParameterName);
            if (parameter != null && !parameter.IsReadOnly)
            {
                parameter.Set(connectionType + ":" + attachment.Element.UniqueId);
            }
        }

        /// <summary>
        /// Turns a hanger fixed beside its run about the vertical so that it faces the element it
        /// is attached to.
        /// </summary>
        public void ProceedHorizontal(FamilyInstance hanger, Element element)
        {
            XYZ point = (hanger.Location as LocationPoint)?.Point;
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (point == null || box == null)
            {
                return;
            }
            XYZ toElement = (box.Min + box.Max) / 2 - point;
            toElement = new XYZ(toElement.X, toElement.Y, 0);
            if (toElement.IsZeroLength())
            {
                return;
            }
            double angle = hanger.FacingOrientation.AngleOnPlaneTo(toElement, XYZ.BasisZ);
            if (angle > 1.0e-6)
            {
                TransformationUtils.RotateElement(hanger, Line.CreateUnbound(point, XYZ.BasisZ), angle, true);
            }
        }
    }
}
