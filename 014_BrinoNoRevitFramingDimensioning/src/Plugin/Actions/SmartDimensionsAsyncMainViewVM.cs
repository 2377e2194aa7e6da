using Ac.Mui;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Actions
{
    /// <summary>
    /// Dimensions the elements of the active view, or the selected ones, by the dimensioning
    /// configuration chosen last in the configurations folder.
    /// </summary>
    public class SmartDimensionsAsyncMainViewVM
    {
        private readonly string _configurationsPath;

        public SmartDimensionsAsyncMainViewVM(string configurationsPath)
        {
            _configurationsPath = configurationsPath;
        }

        public Result DimensionElementsInView(UIApplication uiApp)
        {
            var manager = SmartDimensionsCompositeRoot.CreateManager(_configurationsPath);
            return manager.DimensionElements(manager.ElementsInView(), Localization.GetString("DimensionElementsInView"));
        }

        public Result DimensionSelectedElements(UIApplication uiApp)
        {
            var manager = SmartDimensionsCompositeRoot.CreateManager(_configurationsPath);
            return manager.DimensionElements(manager.SelectedElements(), Localization.GetString("DimensionSelectedElements"));
        }
    }
}
