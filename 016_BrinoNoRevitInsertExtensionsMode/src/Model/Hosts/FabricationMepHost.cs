/*
 * Hosts a fabrication part as an MEP host, through MepHost's Element constructor.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    public class FabricationMepHost : MepHost
    {
        public FabricationMepHost(FabricationPart fabricationPart) : base((Element)fabricationPart)
        {
        }
    }
}
