/*
 * Hosts a curtain panel as a family instance, with topByProject false.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    public class CurtainPanelHost : FamilyInstanceHost
    {
        public CurtainPanelHost(Panel panel) : base(panel, false)
        {
        }
    }
}
