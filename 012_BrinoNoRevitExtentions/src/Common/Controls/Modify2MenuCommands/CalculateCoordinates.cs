using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    public class CalculateCoordinates
    {
        private readonly UIApplication _uiApp;

        public CalculateCoordinates(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// The project elevation of the floor the element stands on: its level's, else its own
        /// height.
        /// </summary>
        public double CalculateProjectElevation(Element element)
        {
            return LevelUtils.Level(element)?.ProjectElevation ?? (element.Location as LocationPoint)?.Point.Z ?? 0d;
        }
    }
}
