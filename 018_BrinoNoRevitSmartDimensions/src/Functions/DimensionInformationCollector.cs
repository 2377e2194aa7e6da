using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartDimensions.Functions
{
    /// <summary>
    /// The measuring line and application of the dimensioning run in progress.
    /// </summary>
    public static class DimensionInformationCollector
    {
        public static XYZ _startPoint;
        public static XYZ _endPoint;
        public static UIApplication _uiApp;
        public static bool sortByX;
    }
}
