/*
 * Maps a left-to-right direction and a StudsDimensioningType to the direction along which stud
 * dimensions are measured.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static class StudsDimensioningTypeUtils
    {
        public static Autodesk.Revit.DB.XYZ GetMeasurementDirectionFromLeftDirection(Autodesk.Revit.DB.XYZ leftToRightDirection, StudsDimensioningType mode)
        {
            // Only OnLeftSide flips the vector, so (1,0,0) becomes (-1,0,0); every other mode
            // returns the input unchanged.
            if (mode == StudsDimensioningType.OnLeftSide)
                return leftToRightDirection.Negate();
            return leftToRightDirection;
        }
    }
}
