/*
 * Builds a dimensioning manager on the shared document container and asks for one element. Unless
 * the pick gives nothing, it dimensions that element as a one-element list under a localized name.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Dimensions the element picked by the configuration chosen last.
    /// </summary>
    public class DimensionElement : ICommandStart
    {
        private readonly string _configurationsPath;

        public DimensionElement(string configurationsPath)
        {
            _configurationsPath = configurationsPath;
        }

        public Result Start(UIApplication uiApp)
        {
            // Needs InitSmartDimensions to have run first, since the manager is given the
            // container that call sets.
            var manager = SmartDimensionsCompositeRoot.CreateManager(_configurationsPath);
            var element = manager.PickElement();
            // A null pick returns Cancelled, and no dimensioning is attempted.
            return element == null ? Result.Cancelled : manager.DimensionElements(new List<Element> { element }, Localization.GetString("DimensionElement"));
        }
    }
}
