/*
 * Backs the configuration settings dialog. It listens on the event aggregator for
 * MeasureConfigurationChangeEvent, hands each published configuration to the inner
 * ConfigurationSettingsViewModel, and exposes OK and Cancel commands. OK is enabled only while the
 * current settings exist and report IsValid, and the settings' ErrorsChanged event is wired to
 * refresh that state. Closing goes through the base class's Close event to CancelChanges, which
 * accepts or rejects the pending edits on the settings object.
 */
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;
using System;
using System.ComponentModel;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public class ConfigurationSettingsMainViewModel : ViewModelBaseForDetails
    {
        /// <summary>
        /// Source of MeasureConfigurationChangeEvent; the subscription to it is made once, in
        /// Initialize.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        public ConfigurationSettingsMainViewModel(
            ConfigurationSettingsViewModel configurationSettingsViewModel,
            IEventAggregator eventAggregator)
        {
            this.ConfigurationSettingsViewModel = configurationSettingsViewModel;
            this._eventAggregator = eventAggregator;

            // Initialize must run after both fields are set, because SubscribeEvents reads the
            // aggregator and CanExecutOkCommand reads the inner view model.
            this.Initialize();
        }

        public ConfigurationSettingsViewModel ConfigurationSettingsViewModel { get; private set; }

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        private void ExecutOkCommand(object obj)
        {
            this.CloseView(true);
        }

        private bool CanExecutOkCommand(object obj)
        {
            // Before the first configuration is published there are no settings, so OK stays
            // disabled instead of throwing.
            if (this.ConfigurationSettingsViewModel.ConfigurationSettings == null)
            {
                return false;
            }

            return this.ConfigurationSettingsViewModel.ConfigurationSettings.IsValid;
        }

        private void ExecuteCancelCommand(object obj)
        {
            this.CloseView(false);
        }

        private void ChangeConfigurationSettings(MeasureConfigurationWrapper configuration)
        {
            // Unsubscribing before subscribing means that if the same settings object is published
            // again, the handler stays attached and OK keeps refreshing.
            if (this.ConfigurationSettingsViewModel.ConfigurationSettings != null)
            {
                this.ConfigurationSettingsViewModel.ConfigurationSettings.ErrorsChanged -= this.UpdateCanExecute;
            }
            // Validation errors raised by the new settings re-query CanExecutOkCommand, so OK
            // turns on and off as fields become valid or invalid.
            configuration.Settings.ErrorsChanged += this.UpdateCanExecute;

            this.ConfigurationSettingsViewModel.ChangeConfigurationSettings(configuration.Settings, configuration);
        }

        private void UpdateCanExecute(object sender, DataErrorsChangedEventArgs e)
        {
            this.OkCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Handler for Close: true accepts the pending edits, false rolls them back. If no settings
        /// have been published yet, there is nothing to settle.
        /// </summary>
        private void CancelChanges(bool save)
        {
            if (this.ConfigurationSettingsViewModel.ConfigurationSettings == null)
            {
                return;
            }

            if (save)
            {
                this.ConfigurationSettingsViewModel.ConfigurationSettings.AcceptChanges();
            }
            else
            {
                this.ConfigurationSettingsViewModel.ConfigurationSettings.RejectChanges();
            }
        }

        private void Initialize()
        {
            // Attached in the constructor, so any Close raised after construction reaches
            // CancelChanges.
            this.Close += this.CancelChanges;
            this.SubscribeEvents();
            this.InitializeCommands();
        }

        private void SubscribeEvents()
        {
            this._eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(this.ChangeConfigurationSettings);
        }

        private void InitializeCommands()
        {
            this.OkCommand = new RelayCommand(this.ExecutOkCommand, this.CanExecutOkCommand);
            // Cancel has no can-execute check, so it stays available even while the settings are
            // invalid.
            this.CancelCommand = new RelayCommand(this.ExecuteCancelCommand);
        }
    }
}
