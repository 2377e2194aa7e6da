/*
 * Revit command that launches the SmartAssemblies rebar image options tool. Start wraps the nested
 * start in Core and wires Core's SetSmartAssembliesToolSettingsPath into it as CalledFromCLT
 * before starting Core. The nested start sets the image generator's window icon and then runs
 * cRebarImagesOptions with that callback.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartAssemblies.Commands.Rebar;
using BrinoNo.Revit.SmartAssemblies.TMP.Rebars.Options;
using BrinoNo.Revit.WPFStyles;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;
using BrinoNo.Utilities;
using System;

namespace BrinoNo.Revit.Documentation.Commands
{
    /// <summary>
    /// Rebar Image configuration
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cRebarImageConfiguration : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Autodesk.Revit.UI.Result Start(UIApplication uiApp)
        {
            AssembliesConfiguration assembliesConfiguration = new AssembliesConfiguration();
            Core.Core core = new Core.Core(uiApp, assembliesConfiguration);
            // Set before core.Start, so the callback is present whenever the nested start runs.
            assembliesConfiguration.CalledFromCLT = core.SetSmartAssembliesToolSettingsPath;
            core.Start();
            return core.Result;

        } 

        /// <summary>
        /// Private and nested, so this AssembliesConfiguration does not clash with the nested class
        /// of the same name in cAssembliesConfiguration.
        /// </summary>
        private class AssembliesConfiguration : ICommandStart
        {
            public Action CalledFromCLT = null;

            public Result Start(UIApplication uiApp)
            {
                // The icon is set before cRebarImagesOptions starts; ImageUtils converts the
                // docx16 resource to a BitmapImage for it.
                ImageGeneratorOptionsSevice.WindowIcon = BrinoNo.Utilities.ImageUtils.ToBitmapImage(Properties.Resources.docx16);
                return new cRebarImagesOptions().Start(uiApp, CalledFromCLT);
            }
        }
    }
}
