/*
 * Holds the settings wrapper of a configuration together with that configuration, both replaced
 * together by ChangeConfigurationSettings. Only ConfigurationSettings raises property change.
 */
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The settings of the dimensioning configuration that is edited.
    /// </summary>
    public class ConfigurationSettingsViewModel : BindableBase
    {
        private ConfigurationSettingsWrapper _configurationSettings;

        public ConfigurationSettingsWrapper ConfigurationSettings
        {
            get => _configurationSettings;
            private set => SetProperty(ref _configurationSettings, value);
        }

        /// <summary>
        /// Gives no change notification, so bindings to it do not refresh; it is read together with
        /// ConfigurationSettings.
        /// </summary>
        public MeasureConfigurationWrapper Configuration { get; private set; }

        public void ChangeConfigurationSettings(ConfigurationSettingsWrapper settings, MeasureConfigurationWrapper configuration)
        {
            // Set first, so code that reacts to the ConfigurationSettings change already finds the
            // matching configuration here.
            Configuration = configuration;
            ConfigurationSettings = settings;
        }
    }
}
