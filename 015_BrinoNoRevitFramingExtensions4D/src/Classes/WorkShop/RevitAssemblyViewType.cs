/*
 * Lists the kinds of view a configuration item can ask for; Invalid is -1, so the other members
 * count up from zero.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The kinds of views a smart view configuration creates.
    /// </summary>
    public enum RevitAssemblyViewType
    {
        /// <summary>
        /// Elevation is 0 and ElevationFront is 1; inserting a member changes the numeric value of
        /// every member after it.
        /// </summary>
        Invalid = -1,
        Elevation,
        ElevationFront,
        ElevationBack,
        ElevationLeft,
        ElevationRight,
        ElevationTop,
        ElevationBottom,
        ElevationMesh,
        Section,
        Section3D,
        View3D,
        Plan,
        PlanGround,
        PlanSlabs,
        PlanReinforcement,
        PlanFormwork,
        PlanInserts,
        PlanSleeves,
        Frame,
        FrameElevationViewAll,
        SheetDesign,
        FabricListContainer,
        FabricListPage,
        FabricReinforcmentListContainer,
        FabricReinforcmentListPage,
        PanelSchedule,
        BBSchedule
    }
}
