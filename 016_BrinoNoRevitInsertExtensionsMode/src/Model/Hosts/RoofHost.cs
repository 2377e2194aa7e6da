using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// Framed as a floor: facing up, along its longest horizontal edge.
    /// </summary>
    public class RoofHost : FloorHost
    {
        public RoofHost(RoofBase element) : base((Element)element)
        {
        }
    }
}
