/*
 * Holds the dimensioning configurations in memory for editing. It loads them from the repository
 * at construction, remembers deletions in a separate list, and writes all changes back only when
 * Save is called. New and Delete move CurrentConfiguration to a configuration in the list, and
 * Delete never removes the last one.
 */
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// The dimensioning configurations the configuration window edits: the one chosen, new and
    /// deleted ones, kept until Save writes them, one file per configuration named by its id.
    /// When there is none, a default one is offered.
    /// </summary>
    public class MainTreeViewModelProvider
    {
        private readonly ConfigurationFileRepository<ElementMeasureRule> _repository;
        /// <summary>
        /// Configurations removed since the last Save; Save deletes their files.
        /// </summary>
        private readonly List<ElementMeasureRule> _deleted = new List<ElementMeasureRule>();
        private readonly bool _allowNew;
        private readonly bool _allowDelete;

        public MainTreeViewModelProvider(ItemsProvider itemsProvider, IEventAggregator eventAggregator, BitmapImage windowIcon, bool allowNew, bool allowDelete)
        {
            _repository = itemsProvider.Provide();
            // When no aggregator is given, a private one is created, so EventAggregator is never
            // null.
            EventAggregator = eventAggregator ?? new EventAggregator();
            WindowIcon = windowIcon;
            _allowNew = allowNew;
            _allowDelete = allowDelete;
            Configurations = _repository.Get();
            if (Configurations.Count == 0)
            {
                // With no saved files, a default configuration is offered; it exists only in
                // memory until Save.
                Configurations.Add(new ElementMeasureRule { Name = Ac.Mui.Localization.GetString("DefaultConfiguration", "Default"), CutsSettings = new CutsSettings() });
            }
            CurrentConfiguration = Configurations.First();
        }

        public IEventAggregator EventAggregator { get; }

        public BitmapImage WindowIcon { get; }

        public List<ElementMeasureRule> Configurations { get; }

        public ElementMeasureRule CurrentConfiguration { get; set; }

        public ElementMeasureRule New()
        {
            if (!_allowNew)
            {
                return null;
            }
            var name = Ac.Mui.Localization.GetString("NewConfig", "New configuration");
            var unique = name;
            // Appends the first free counter. For example, with "New configuration" and "New
            // configuration 1" already taken, the new one is named "New configuration 2".
            for (int i = 1; Configurations.Any(x => x.Name == unique); i++)
            {
                unique = name + " " + i;
            }
            CurrentConfiguration = new ElementMeasureRule { Name = unique, CutsSettings = new CutsSettings() };
            Configurations.Add(CurrentConfiguration);
            return CurrentConfiguration;
        }

        public void Delete()
        {
            // Refuses to delete when fewer than two configurations are left, so First below always
            // has a configuration to pick.
            if (!_allowDelete || CurrentConfiguration == null || Configurations.Count < 2)
            {
                return;
            }
            _deleted.Add(CurrentConfiguration);
            Configurations.Remove(CurrentConfiguration);
            CurrentConfiguration = Configurations.First();
        }

        public void Save()
        {
            // Deletions run first; then every remaining configuration is saved with its ID as the
            // file name.
            _deleted.ForEach(x => _repository.Delete(x.ID.ToString()));
            _deleted.Clear();
            Configurations.ForEach(x => _repository.Save(x.ID.ToString(), x));
        }

        /// <summary>
        /// Adds the templates of the tabs whose lists have add and remove buttons to the window.
        /// </summary>
        public static void InjectPlusMinusTabDictionary(Window view)
        {
            // Merged into the window's own resources, so that the templates in the dictionary
            // resolve for that window's controls.
            view.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/BrinoNo.Revit.FramingDimensioning;component/src/Plugin/Providers/PlusMinusTabDictionary.xaml", UriKind.Absolute)
            });
        }
    }
}
