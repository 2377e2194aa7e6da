using Ac.Mui;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Draws the dimensions the dimensioning tools keep on the active view again, each group by its
    /// configuration, so that they follow the elements they measure.
    /// </summary>
    public class UpdateDimensionsInView : ICommandStart
    {
        private readonly string _configurationsPath;

        public UpdateDimensionsInView(string configurationsPath)
        {
            _configurationsPath = configurationsPath;
        }

        public Result Start(UIApplication uiApp)
        {
            return SmartDimensionsCompositeRoot.CreateManager(_configurationsPath).Redraw(false, false, Localization.GetString("UpdateDimensionsInView"));
        }
    }
}
