/*
 * A command start that opens the smart views setup window with the resource caption and the title
 * image given at construction, which may be null.
 */
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartViews.Mark;
using BrinoNo.Revit.SmartViews.Properties;

namespace BrinoNo.Revit.SmartViews.Starts
{
    /// <summary>
    /// Shows the smart views configuration window.
    /// </summary>
    public class OpenSmartViewsConfigurationView : ICommandStart
    {
        private readonly BitmapImage _titleImg;

        public OpenSmartViewsConfigurationView(BitmapImage titleImg = null)
        {
            _titleImg = titleImg;
        }

        public Result Start(UIApplication uiApp)
        {
            // Only a result equal to true counts as success; any other result gives Cancelled.
            return SmartViewsSetupView.ShowForm(uiApp, Resources.SmartViewsWindowCaption, _titleImg) == true ? Result.Succeeded : Result.Cancelled;
        }
    }
}
