/*
 * Builds the view model for a horizontal additional nogging block from the element's create
 * settings and its frame. It first wraps the settings in a horizontal additional element view
 * model, then hands that, with the block settings, to a new NoggingBlockVm, which it returns.
 */
using BrinoNo.CommonControls.Filtering.Implementations.Persistance;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class HorizontalAdditonalNoggingVmFactory
    {
        public static NoggingBlockVm CreateStandard(AdditionalElementCreateData settings, TotalFrame frame, TypesFilter typesFilter, bool extendEndsEnabled, Autodesk.Revit.DB.Document doc, FormShowReason formShowReason, Prism.Events.IEventAggregator eventAggregator)
        {
            // Read from the frame's tool settings and passed to the element view model as its
            // formula flag.
            var enableForResources = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            // Fixed false for this nogging type and passed as the top-rail argument.
            bool isTopRail = false;

            // The show reason is set by the initializer after the constructor runs, so the
            // constructor itself cannot see it.
            var hor = new HorAdditionalElementVM(settings, typesFilter,
                enableForResources, frame.GetConfigurationType(), frame)
            { showReason = formShowReason };

            // Block settings come from settings.NoggingSettings.Block; the element view model
            // built above is passed alongside null values for the other optional arguments.
            var block = new NoggingBlockVm(
              null, null,
              settings.NoggingSettings.Block, extendEndsEnabled, StudType.HorizontalAdditional, frame.GetConfigurationType(),
              isTopRail, typesFilter, doc, TypeOfNogging.HorizontalAdditional, eventAggregator, null, hor, null);
            return block;
        }
    }
}
