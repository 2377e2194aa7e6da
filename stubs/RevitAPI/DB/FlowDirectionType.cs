// Stand-in for Revit's Autodesk.Revit.DB.FlowDirectionType: the flow direction of an MEP connector.
namespace Autodesk.Revit.DB
{
    public enum FlowDirectionType
    {
        Bidirectional = 0,
        In = 1,
        Out = 2,
    }
}
