// Stand-in for Revit's Autodesk.Revit.UI.ExternalCommandData: what Revit hands to an external command (the running application).
namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        internal ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }
}
