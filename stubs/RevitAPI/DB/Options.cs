// Stand-in for Revit's Autodesk.Revit.DB.Options: what an element's geometry request asks for.
namespace Autodesk.Revit.DB
{
    public class Options
    {
        public bool ComputeReferences { get; set; }

        public bool IncludeNonVisibleObjects { get; set; }

        public View View { get; set; }

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Undefined;
    }
}
