using Ac.Mui;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Deletes the dimensions the dimensioning tools keep on the active view.
    /// </summary>
    public class DeleteDimensionsInView : ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            return SmartDimensionsCompositeRoot.CreateManager(null).Delete(false, Localization.GetString("DeleteDimensionsInView"));
        }
    }
}
