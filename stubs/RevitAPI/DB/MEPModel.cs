// Stand-in for Revit's Autodesk.Revit.DB.MEPModel: the MEP side of a family instance (a fitting's ports).
namespace Autodesk.Revit.DB
{
    public class MEPModel
    {
        internal MEPModel(ConnectorManager connectorManager)
        {
            ConnectorManager = connectorManager;
        }

        public ConnectorManager ConnectorManager { get; }
    }
}
