// Stand-in for Revit's Autodesk.Revit.DB.ConnectorType: the kind of a connector.
namespace Autodesk.Revit.DB
{
    public enum ConnectorType
    {
        Invalid = 0,
        End = 1,
        Curve = 2,
    }
}
