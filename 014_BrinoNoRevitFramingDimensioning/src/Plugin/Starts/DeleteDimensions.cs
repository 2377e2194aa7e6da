using Ac.Mui;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Deletes the selected dimensions of the dimensioning tools; with none selected, the ones picked.
    /// </summary>
    public class DeleteDimensions : ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            return SmartDimensionsCompositeRoot.CreateManager(null).Delete(true, Localization.GetString("DeleteDimensions"));
        }
    }
}
