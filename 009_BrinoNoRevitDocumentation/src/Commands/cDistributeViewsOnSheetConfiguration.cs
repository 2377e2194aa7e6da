/*
 * Revit command that shows the SmartViews sheet configuration form through Core and returns Core's
 * Result. The nested SheetConfiguration start loads the docx16 icon from the WPFStyles pack URI.
 * It passes the icon with the application to SheetConfigView.ShowForm and then reports success.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartViews.SheetConfiguration;
using BrinoNo.Revit.WPFStyles;
using System;
using System.Windows.Media.Imaging;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;

namespace BrinoNo.Revit.Documentation.Commands
{
    /// <summary>
    /// Distribute Views on sheet Configuration
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cDistributeViewsOnSheetConfiguration : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Autodesk.Revit.UI.Result Start(UIApplication uiApp)
        {
            SheetConfiguration sheetConfiguration = new SheetConfiguration();

            Core.Core core = new Core.Core(uiApp, sheetConfiguration);
            core.Start();
            return core.Result;
        }
        private class SheetConfiguration : ICommandStart
        {
            public Result Start(UIApplication uiApp)
            {
                // The pack URI points into the BrinoNo.Revit.WPFStyles assembly, so the icon loads
                // only when that assembly and its Images/docx16.png resource are available.
                BitmapImage WindowIcon = null;
                WindowIcon = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));

                SheetConfigView sc = new SheetConfigView();
                sc.ShowForm(uiApp, WindowIcon);

                // Succeeded is returned whatever happens in the form, because any value ShowForm
                // might return is not examined.
                return Result.Succeeded;
            }
        } 
    }
}
