using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils.PartUtilities
{
    public static class PartUtilities
    {
        /// <summary>
        /// True when the part has been divided again into smaller parts.
        /// </summary>
        public static bool IsPartSplitted(Part part)
        {
            return PartUtils.HasAssociatedParts(part.Document, part.Id);
        }
    }
}
