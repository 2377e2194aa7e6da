/*
 * Hosts a window as a family instance, with topByProject false.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    public class WindowHost : FamilyInstanceHost
    {
        public WindowHost(FamilyInstance familyInstance) : base(familyInstance, false)
        {
        }
    }
}
