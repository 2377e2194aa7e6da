/*
 * Revit command that opens the smart tagging configuration through Core. Start prepares SmartTags
 * for the application and loads the docx16 icon from the WPFStyles pack URI. It assigns that icon
 * to the message view and passes the same icon into the SmartTaggingConfiguration start that Core
 * runs. It returns Core's Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using BrinoNo.Revit.SmartTags;
using BrinoNo.Revit.SmartViews.Commands;
using BrinoNo.Revit.WPFStyles;
using System;
using System.Windows.Media.Imaging;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;

namespace BrinoNo.Revit.Documentation.Commands
{
    /// <summary>
    /// Tags Configuration
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cTagsConfiguration : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Autodesk.Revit.UI.Result Start(UIApplication uiApp)
        {
            // SmartTags preparation happens here, before Core is created, rather than inside a
            // nested start as in the tag delete command.
            SmartTagsInitializer.PrepareSmartTags(uiApp, null);

            var WpfStylesHack = new WpfStylesHack();
            var WindowIcon = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));

            MessageView.GetValueView.WindowIcon = WindowIcon;

            // One BitmapImage instance serves both the message view and the configuration start.
            Core.Core core = new Core.Core(uiApp, new SmartTaggingConfiguration(WindowIcon));            
            core.Start();
            return core.Result;
        }
    }

}
