using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartViews.Starts;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// Shows the dimensioning configuration window on the smart views' dimensioning
    /// configurations, starting at the one used last, and remembers the one edited.
    /// </summary>
    public class SmartDimensionConfiguration : ICommandStart
    {
        private readonly BitmapImage _titleImg;

        public SmartDimensionConfiguration(BitmapImage titleImg = null)
        {
            _titleImg = titleImg;
        }

        public Result Start(UIApplication uiApp)
        {
            return new OpenElementConfiguration(_titleImg, SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false)).Start(uiApp);
        }
    }
}
