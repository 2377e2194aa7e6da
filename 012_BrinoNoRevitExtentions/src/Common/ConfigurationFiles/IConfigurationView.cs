using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.Extentions.Common.ConfigurationFiles
{
    /// <summary>
    /// A view that lists named configurations, shows the selected one and asks, through its
    /// events, for the selected configuration to be saved, saved under a new name, renamed,
    /// deleted or remembered as the default.
    /// </summary>
    public interface IConfigurationView<T>
    {
        event EventHandler ConfigurationChanged;

        event EventHandler NewConfiguration;

        event EventHandler SaveConfiguration;

        event EventHandler DeleteConfiguration;

        event EventHandler RenameConfiguration;

        event EventHandler SetDefaultConfiguration;

        Action<string> ReloadConfigurations { get; set; }

        T SelectedConfiguration { get; set; }

        void LoadConfigurations(IEnumerable<T> configurations);

        void LoadConfiguration(T configuration);

        void SetConfiguration(T item);
    }
}
