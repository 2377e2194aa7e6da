using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Writes which way an element faces as a compass direction into a text parameter. The caller
    /// provides the transaction.
    /// </summary>
    public static class OrientationServices
    {
        private static readonly string[] Directions = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };

        /// <summary>
        /// Walls face along their orientation, family instances along their facing orientation;
        /// Y is north. False when the element has neither or the parameter cannot take text.
        /// </summary>
        public static bool SaveElementOrientation(Element element, string parameterName)
        {
            XYZ facing = element is Wall wall ? wall.Orientation : (element as FamilyInstance)?.FacingOrientation;
            Parameter parameter = element.LookupParameter(parameterName);
            if (facing == null || parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.String)
                return false;
            return parameter.Set(GetDirection(facing));
        }

        /// <summary>
        /// The nearest of the eight compass directions of a plan vector.
        /// </summary>
        public static string GetDirection(XYZ vector)
        {
            double degrees = System.Math.Atan2(vector.X, vector.Y) * 180 / System.Math.PI;
            int index = (int)System.Math.Round((degrees + 360) % 360 / 45) % 8;
            return Directions[index];
        }
    }
}
