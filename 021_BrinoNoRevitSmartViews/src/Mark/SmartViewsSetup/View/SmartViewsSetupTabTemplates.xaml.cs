/*
 * Code-behind for the XAML resource dictionary that SmartViewsSetupView merges into the setup
 * window; it adds no behavior.
 */
using System.Windows;

namespace BrinoNo.Revit.SmartViews.Mark.SmartViewsSetup.View
{
    public partial class SmartViewsSetupTabTemplates : ResourceDictionary
    {
        public SmartViewsSetupTabTemplates()
        {
        }
    }
}
