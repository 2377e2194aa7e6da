/*
 * A family instance host with topByProject false that adds nothing to FamilyInstanceHost.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    public class PointBasedFamilyInstanceHeightBasisZ : FamilyInstanceHost
    {
        public PointBasedFamilyInstanceHeightBasisZ(FamilyInstance familyInstance) : base(familyInstance, false)
        {
        }
    }
}
