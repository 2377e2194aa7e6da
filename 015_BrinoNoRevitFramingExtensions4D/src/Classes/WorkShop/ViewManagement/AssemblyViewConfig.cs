using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    /// <summary>
    /// The views a smart assembly configuration makes for an assembly: which, how they are turned
    /// and for which instances of the assembly type.
    /// </summary>
    public class AssemblyViewConfig : SmartViewConfig
    {
        /// <summary>
        /// A turn for every section view; None leaves it to each view's own setting.
        /// </summary>
        public ViewSectionRotation ViewSectionRotationType { get; set; }

        /// <summary>
        /// Only the main instance of an assembly type has views; the others' views are deleted.
        /// </summary>
        public bool CreateDetailViewsOnlyForPrimaryAssembly { get; set; } = true;

        /// <summary>
        /// Making an assembly makes no views; a later command makes them.
        /// </summary>
        public bool CreateDetailViewsLaterWithOtherCommand { get; set; }

        /// <summary>
        /// The settings of the configured view the view was made for; null for another view.
        /// </summary>
        public AssemblyViewConfigItem GetViewParameters(View view)
        {
            return GetViewConfigItem(view);
        }
    }
}
