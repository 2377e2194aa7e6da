// Stand-in for Revit's Autodesk.Revit.Attributes.JournalingMode: what a command journals.
namespace Autodesk.Revit.Attributes
{
    public enum JournalingMode
    {
        UsingCommandData = 0,
        NoCommandData = 1
    }
}
