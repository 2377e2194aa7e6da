using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry.ReferencePlanesUtilities
{
    public static class ReferencePlaneUtils
    {
        /// <summary>
        /// The instance's references of one named reference plane (left, centre, right...); empty
        /// when the family defines none.
        /// </summary>
        public static IList<Reference> GetReferencesFromInstanceByType(FamilyInstance familyInstance, FamilyInstanceReferenceType referenceType)
        {
            return familyInstance?.GetReferences(referenceType) ?? new List<Reference>();
        }
    }
}
