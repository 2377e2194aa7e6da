/*
 * Family instance host for structural framing that passes the caller's topByProject through
 * unchanged.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    public class StructuralFramingHost : FamilyInstanceHost
    {
        public StructuralFramingHost(FamilyInstance familyInstance, bool topByProject) : base(familyInstance, topByProject)
        {
        }
    }
}
