/*
 * Wraps a dimensioning rule for the settings window and passes that same rule to the settings
 * wrapper when it is built.
 */
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// A dimensioning configuration as the settings window edits it.
    /// </summary>
    public class MeasureConfigurationWrapper
    {
        public MeasureConfigurationWrapper(ElementMeasureRule model)
        {
            Model = model;
            // Settings is built once here and is get-only, so a wrapper keeps one settings object
            // for its whole life.
            Settings = new ConfigurationSettingsWrapper(model);
        }

        public ElementMeasureRule Model { get; }

        public ConfigurationSettingsWrapper Settings { get; }
    }
}
