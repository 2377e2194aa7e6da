/*
 * Shows the dimensioning configuration window as a modal dialog. First the provider's current
 * configuration is set to the named one, and that configuration is announced through the
 * provider's event aggregator. Saving happens only when the dialog returns true. The current
 * configuration's name is returned either way.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// Shows the dimensioning configuration window on the configurations GetDimensioningViewModel
    /// provides.
    /// </summary>
    public class FramingAssemblyDimensionConfigurationsShower
    {
        /// <summary>
        /// Called once for each window shown. The returned provider supplies the configurations,
        /// the event aggregator and Save.
        /// </summary>
        public static Func<MainTreeViewModelProvider> GetDimensioningViewModel { get; set; }

        /// <summary>
        /// Edits the configuration named, else the first one; OK saves the configurations. The
        /// name of the configuration edited comes back.
        /// </summary>
        public bool? ShowDimensioningConfigWindow(bool modeless, string currentConfigurationName, out string configurationName, BitmapImage windowIcon)
        {
            var provider = GetDimensioningViewModel();
            // An unknown or null name leaves the current configuration as it was; the first
            // configuration is not picked.
            provider.CurrentConfiguration = provider.Configurations.FirstOrDefault(x => x.Name == currentConfigurationName) ?? provider.CurrentConfiguration;
            var viewModel = new ConfigurationSettingsMainViewModel(new ConfigurationSettingsViewModel(), provider.EventAggregator);
            // Published once the view model, built on the same aggregator, exists.
            provider.EventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Publish(new MeasureConfigurationWrapper(provider.CurrentConfiguration));
            var view = new ConfigurationSettingsMainView(viewModel);
            if (windowIcon != null)
            {
                view.Icon = windowIcon;
            }
            var result = view.ShowDialog();
            if (result == true)
            {
                // A dialog closed with false or null saves nothing.
                provider.Save();
            }
            // Read after the dialog, so a configuration switched to in the window is the name
            // returned.
            configurationName = provider.CurrentConfiguration?.Name;
            return result;
        }
    }
}
