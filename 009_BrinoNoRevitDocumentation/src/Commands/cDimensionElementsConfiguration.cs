/*
 * Revit command that opens the smart dimension configuration through the shared Core runner. Start
 * builds the inner DimensionsConfiguration and hands it to Core. It then wires the CalledFromCLT
 * callback to Core's SetSmartDimensionsToolSettingsPath before calling Start. The command's result
 * is read back from Core.Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartViews.Commands;
using System;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.Documentation.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class cDimensionElementsConfiguration : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication uiApp)
        {
            DimensionsConfiguration command = new DimensionsConfiguration();
            Core.Core start = new Core.Core(uiApp, command);
            // The field is null until this line and the inner Start calls it without a check, so
            // it must be set before that Start runs.
            command.CalledFromCLT = new Action(start.SetSmartDimensionsToolSettingsPath);
            start.Start();
            return start.Result;
        }

        private class DimensionsConfiguration : ICommandStart
        {
            public System.Action CalledFromCLT = null;

            public Result Start(UIApplication uiApp)
            {
                CalledFromCLT();
                BitmapImage addIcon = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));
                // The two dialogs get their icons from different sources: a pack-URI BitmapImage
                // here and the project resources on the next line.
                FramingExtensions4D.Forms.FramingDimensioning.UI.Views.MessageView.GetValueView.WindowIcon = addIcon;
                FramingExtensions4D.Forms.FramingDimensioning.UI.Views.ConfigurationSettingsMainView.WindowIcon = Properties.Resources.docx16;
                return new SmartDimensionConfiguration(addIcon).Start(uiApp);
            }
        }
    }
}
