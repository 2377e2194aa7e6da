using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.GravityPoint
{
    public class GravityPointManager
    {
        public const string GravityPointFamilyName = "GravityPoint";

        /// <summary>
        /// True for a placed gravity point marker, an instance of the gravity point family.
        /// </summary>
        public static bool IsElementPelreLiaGravityPoint(Element element)
        {
            return element is FamilyInstance familyInstance && familyInstance.Symbol?.FamilyName == GravityPointFamilyName;
        }
    }
}
