// Stand-in for Revit's Autodesk.Revit.UI.IExternalCommandAvailability: tells the ribbon whether a command can run now.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }
}
