using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartViews.SheetConfiguration;
using BrinoNo.Revit.SmartViews.SheetConfiguration.BusinessLogic;

namespace BrinoNo.Revit.SmartViews.Starts
{
    /// <summary>
    /// Distributes views on sheets by the sheet configuration chosen last: the views it checks,
    /// with the views added to the document since it was saved, made by smart views, checked too.
    /// </summary>
    public class PlaceSheet : ICommandStart
    {
        public PlaceSheet(BitmapImage titleImg = null)
        {
        }

        public Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var config = SheetConfigRepository.GetRepository(doc).GetDefaultConfiggg();
            config.SelectedViews.SetupViewConfigs(doc);
            config.LayoutRules.InitTitleblockValues(doc);
            config.LayoutRules.InitViewportTypeValues(doc);
            config.LayoutRules.InitLayoutDirectionValues();
            new PlaceSheetsWithViews().PlaceSheets(doc, config);
            return Result.Succeeded;
        }
    }
}
