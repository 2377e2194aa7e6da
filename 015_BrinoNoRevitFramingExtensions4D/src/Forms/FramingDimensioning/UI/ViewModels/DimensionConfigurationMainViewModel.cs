using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The dimensioning configuration window: once loaded it edits the chosen configuration; OK
    /// accepts the edits and saves the configurations, Cancel rejects them.
    /// </summary>
    public class DimensionConfigurationMainViewModel : ConfigurationSettingsMainViewModel
    {
        public DimensionConfigurationMainViewModel(MainTreeViewModelProvider configurations)
            : base(new ConfigurationSettingsViewModel(), configurations.EventAggregator)
        {
            Configurations = configurations;
            Close += Save;
        }

        public MainTreeViewModelProvider Configurations { get; }

        public void Load()
        {
            Configurations.EventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Publish(new MeasureConfigurationWrapper(Configurations.CurrentConfiguration));
        }

        private void Save(bool save)
        {
            if (save)
            {
                Configurations.Save();
            }
        }
    }
}
