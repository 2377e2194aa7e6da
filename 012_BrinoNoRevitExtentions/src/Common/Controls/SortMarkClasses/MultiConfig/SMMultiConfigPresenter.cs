/*
 * Subscribes to the view's requests in the constructor and shows the remembered default at once,
 * so the view must be ready to list configurations when the presenter is created. Show fills the
 * view under the _loading flag, so the selection changes caused by refilling do not each load a
 * configuration; it then loads the shown one once. Changing the parameter replaces the repository
 * with one for that parameter, which Repository exposes from then on.
 */
using System;
using System.Windows.Forms;
using Ac.Mui;
using BrinoNo.Repository.Common;
using BrinoNo.Revit.Extentions.Common.ConfigurationFiles;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using Microsoft.VisualBasic;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// Links a configuration view to the repository: the view lists the configurations with the
    /// default one selected, and its requests to save, save as, rename, delete, change parameter
    /// and remember the default go to the repository. The unsaved default (guid "-1") is only
    /// saved under a new name.
    /// </summary>
    public class SMMultiConfigPresenter
    {
        private readonly IConfigurationView<DeserializedObjectFromFile<SMConfig>> _view;
        private SMConfigRepository _repository;
        private bool _loading;

        public SMMultiConfigPresenter(IConfigurationView<DeserializedObjectFromFile<SMConfig>> view, SMConfigRepository repository)
        {
            _view = view;
            _repository = repository;
            _view.ConfigurationChanged += View_ConfigurationChanged;
            _view.SaveConfiguration += View_SaveConfiguration;
            _view.NewConfiguration += View_NewConfiguration;
            _view.RenameConfiguration += View_RenameConfiguration;
            _view.DeleteConfiguration += View_DeleteConfiguration;
            _view.SetDefaultConfiguration += View_SetDefaultConfiguration;
            // Assigned, not added, so it replaces any earlier reload handler on the view.
            _view.ReloadConfigurations = ReloadForParameter;
            Show(_repository.GetDefaultConfig());
        }

        public SMConfigRepository Repository => _repository;

        private void Show(DeserializedObjectFromFile<SMConfig> selected)
        {
            _loading = true;
            try
            {
                _view.LoadConfigurations(_repository.Configurations);
                _view.SetConfiguration(selected);
            }
            finally
            {
                _loading = false;
            }
            // Prefers what the view actually selected and falls back to the requested item when
            // the view selected nothing.
            _view.LoadConfiguration(_view.SelectedConfiguration ?? selected);
        }

        private void ReloadForParameter(string parameterName)
        {
            _repository = _repository.ForParameter(parameterName);
            Show(_repository.GetDefaultConfig());
        }

        private void View_ConfigurationChanged(object sender, EventArgs e)
        {
            if (!_loading && _view.SelectedConfiguration != null)
                _view.LoadConfiguration(_view.SelectedConfiguration);
        }

        private void View_SaveConfiguration(object sender, EventArgs e)
        {
            // The returned item is ignored and the list is not refilled, so the view keeps the
            // item it already holds.
            _repository.Save(_view.SelectedConfiguration);
        }

        private void View_NewConfiguration(object sender, EventArgs e)
        {
            DeserializedObjectFromFile<SMConfig> selected = _view.SelectedConfiguration;
            // Prefilled with the current name; the input box returns an empty string on cancel,
            // which stops here.
            string name = AskName(selected?.Item?.ConfigurationName);
            if (string.IsNullOrWhiteSpace(name))
                return;
            // Null when nothing is selected or the repository has no folder; the view is then left
            // as it was.
            DeserializedObjectFromFile<SMConfig> saved = _repository.SaveAs(selected, name);
            if (saved != null)
                Show(saved);
        }

        private void View_RenameConfiguration(object sender, EventArgs e)
        {
            DeserializedObjectFromFile<SMConfig> selected = _view.SelectedConfiguration;
            string name = AskName(selected?.Item?.ConfigurationName);
            if (string.IsNullOrWhiteSpace(name))
                return;
            // Rename returns the item unchanged for the unsaved default or a blank name, and Show
            // reselects it.
            Show(_repository.Rename(selected, name));
        }

        private void View_DeleteConfiguration(object sender, EventArgs e)
        {
            DeserializedObjectFromFile<SMConfig> selected = _view.SelectedConfiguration;
            if (selected?.Item == null)
                return;
            string question = string.Format(Localization.GetString("messageDeleteConfiguration", "Delete configuration \"{0}\"?"), selected.Item.ConfigurationName);
            // Deletes only on an explicit Yes.
            if (MessageBox.Show(question, Localization.GetString("FormSortMark", "Sort and Mark"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            _repository.Delete(selected);
            Show(_repository.GetDefaultConfig());
        }

        private void View_SetDefaultConfiguration(object sender, EventArgs e)
        {
            _repository.SetDefaultConfig(_view.SelectedConfiguration);
        }

        private static string AskName(string current)
        {
            return Interaction.InputBox(Localization.GetString("labelConfigurationName", "Configuration name:"),
                Localization.GetString("FormSortMark", "Sort and Mark"), current ?? string.Empty);
        }
    }
}
