using Ac.Mui;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Draws the groups of the selected dimensions again by their configurations; with none selected,
    /// of the dimensions picked.
    /// </summary>
    public class UpdateDimensions : ICommandStart
    {
        private readonly string _configurationsPath;

        public UpdateDimensions(string configurationsPath)
        {
            _configurationsPath = configurationsPath;
        }

        public Result Start(UIApplication uiApp)
        {
            return SmartDimensionsCompositeRoot.CreateManager(_configurationsPath).Redraw(true, false, Localization.GetString("UpdateDimensions"));
        }
    }
}
