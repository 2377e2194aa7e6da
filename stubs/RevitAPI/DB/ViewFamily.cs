// Stand-in for Revit's Autodesk.Revit.DB.ViewFamily: the family of views a view family type creates.
namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        Invalid = 0,
        ThreeDimensional = 102,
        Schedule = 105,
        CostReport = 106,
        LoadsReport = 107,
        PanelSchedule = 109,
        StructuralPlan = 111,
        Elevation = 112,
        Section = 113,
        Detail = 114,
        FloorPlan = 115,
        CeilingPlan = 116,
        AreaPlan = 117,
        Drafting = 118,
        Sheet = 119,
        Legend = 120,
    }
}
