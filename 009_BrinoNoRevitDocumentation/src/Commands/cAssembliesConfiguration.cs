/*
 * Revit command that launches the cWorkShopDrawing assemblies configuration tool. Start wraps the
 * nested AssembliesConfiguration in Core and hands it Core's SetSmartAssembliesToolSettingsPath as
 * the CalledFromCLT callback. It then starts Core and returns Core's Result. Execute only forwards
 * the application to Start.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using BrinoNo.Revit.SmartAssemblies.Commands;
using BrinoNo.Revit.WPFStyles;
using System;
using System.Windows.Media.Imaging;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;

namespace BrinoNo.Revit.Documentation.Commands
{
    /// <summary>
    /// Assemblies Configuration
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cAssembliesConfiguration : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Autodesk.Revit.UI.Result Start(UIApplication uiApp)
        {
            AssembliesConfiguration assembliesConfiguration = new AssembliesConfiguration();
            Core.Core core = new Core.Core(uiApp, assembliesConfiguration);
            // Wired before core.Start, so the callback is already set whenever the nested start
            // runs; if left unassigned, cWorkShopDrawing would receive null.
            assembliesConfiguration.CalledFromCLT = core.SetSmartAssembliesToolSettingsPath;
            core.Start();
            return core.Result;

        } 

        private class AssembliesConfiguration : ICommandStart
        {
            public Action CalledFromCLT = null;

            public Result Start(UIApplication uiApp)
            {
                // The same docx16 icon is supplied in two forms: a BitmapImage loaded from the
                // WPFStyles pack URI for the message view, and the Properties.Resources.docx16
                // resource for the configuration view and for cWorkShopDrawing.
                BitmapImage bI = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));
                MessageView.GetValueView.WindowIcon = bI;
                ConfigurationSettingsMainView.WindowIcon = Properties.Resources.docx16;
                return new cWorkShopDrawing().Start(uiApp, CalledFromCLT, Properties.Resources.docx16);
            }
        } 
    }
}
