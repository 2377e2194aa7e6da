/*
 * Revit command that opens the SmartViews configuration view through Core. Start loads the docx16
 * icon and assigns it, along with the resource form of the same icon, to the message and
 * configuration views. It then has Core run OpenSmartViewsConfigurationView with the BitmapImage
 * and returns Core's Result. Execute only forwards the application.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using BrinoNo.Revit.SmartViews.Starts;
using BrinoNo.Revit.WPFStyles;
using System;
using System.Windows.Media.Imaging;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;

namespace BrinoNo.Revit.Documentation.Commands
{
    /// <summary>
    /// Views Configuration
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cViewsConfiguration : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Autodesk.Revit.UI.Result Start(UIApplication uiApp)
        {
            var WpfStylesHack = new WpfStylesHack();
            var WindowIcon = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));

            // Two icon types are set: a BitmapImage for the message view and the
            // Properties.Resources.docx16 resource for the configuration settings view.
            MessageView.GetValueView.WindowIcon = WindowIcon;
            ConfigurationSettingsMainView.WindowIcon = Properties.Resources.docx16;

            // The icons are assigned before Core starts, so they are already in place when the
            // configuration start runs.
            Core.Core core = new Core.Core(uiApp, new OpenSmartViewsConfigurationView(WindowIcon));
            core.Start();
            return core.Result;
        } 
    }
}
