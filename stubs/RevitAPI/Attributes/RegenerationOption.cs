// Stand-in for Revit's Autodesk.Revit.Attributes.RegenerationOption: when Revit regenerates the model for an external command.
namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption
    {
        Automatic = 0,
        Manual = 1,
    }
}
