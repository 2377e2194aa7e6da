using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Manager;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// Puts the dimensioning tools together on the document active when a tool is started; the
    /// tools made after it work on that document.
    /// </summary>
    public static class SmartDimensionsCompositeRoot
    {
        private static DocumentContainer _documentContainer;

        public static void InitSmartDimensions(UIApplication uiApp, string pathToAppDataFolder)
        {
            _documentContainer = new DocumentContainer(uiApp);
        }

        internal static SmartDimensionsManager CreateManager(string configurationsPath)
        {
            return new SmartDimensionsManager(_documentContainer, configurationsPath);
        }
    }
}
