/*
 * Hosts a generic model family instance, with topByProject false.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    public class GenericModelHost : FamilyInstanceHost
    {
        public GenericModelHost(FamilyInstance familyInstance) : base(familyInstance, false)
        {
        }
    }
}
