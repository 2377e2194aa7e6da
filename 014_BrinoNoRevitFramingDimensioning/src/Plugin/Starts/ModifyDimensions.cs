using Ac.Mui;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Draws the groups of the selected dimensions again by the configuration chosen last, in place
    /// of their own; with none selected, of the dimensions picked.
    /// </summary>
    public class ModifyDimensions : ICommandStart
    {
        private readonly string _configurationsPath;

        public ModifyDimensions(string configurationsPath)
        {
            _configurationsPath = configurationsPath;
        }

        public Result Start(UIApplication uiApp)
        {
            return SmartDimensionsCompositeRoot.CreateManager(_configurationsPath).Redraw(true, true, Localization.GetString("ModifyDimensions"));
        }
    }
}
