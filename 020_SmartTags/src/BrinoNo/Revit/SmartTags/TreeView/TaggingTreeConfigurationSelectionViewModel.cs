/*
 * Keeps the list of tagging configurations loaded from the repository and the one currently
 * chosen. Choosing a configuration publishes a RepositoryChangedEvent that the tree view model
 * uses to load it. New, Duplicate and Delete change only the in-memory list, and deleted items are
 * queued in _deleted. Save first removes the queued files and then writes every remaining
 * configuration, each under its ID.
 */
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;

namespace BrinoNo.Revit.SmartTags.TreeView
{
    /// <summary>
    /// The tagging configurations of the repository: the one chosen is edited in the tree; new,
    /// duplicated and deleted ones are kept until Save writes them, one file per configuration
    /// named by its id.
    /// </summary>
    public class TaggingTreeConfigurationSelectionViewModel : BindableBase
    {
        /// <summary>
        /// Configurations are stored in the repository under the string form of their ID.
        /// </summary>
        private readonly ConfigurationFileRepository<TaggingConfiguration> _repository;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Configurations removed since the last Save. Save deletes their files and clears this
        /// list.
        /// </summary>
        private readonly List<TaggingConfiguration> _deleted = new List<TaggingConfiguration>();
        private TaggingConfiguration _currentConfiguration;

        public TaggingTreeConfigurationSelectionViewModel(ITreeConfigView view, TaggingTreeViewModel treeViewModel,
            ConfigurationFileRepository<TaggingConfiguration> repository, IEventAggregator eventAggregator)
        {
            _repository = repository;
            _eventAggregator = eventAggregator;
            // The collection is filled once here, so repository changes made after construction
            // are not picked up.
            Configurations = new ObservableCollection<TaggingConfiguration>(repository.Get());
            NewCommand = new RelayCommand(x => New());
            // Duplicate and Delete are enabled only while a configuration is chosen, because both
            // read CurrentConfiguration.
            DuplicateCommand = new RelayCommand(x => Duplicate(), x => CurrentConfiguration != null);
            DeleteCommand = new RelayCommand(x => Delete(), x => CurrentConfiguration != null);
            // Starts on the configuration last used by SmartTagsCreator. If it is missing, the
            // first one is used; if the list is empty, the value is null.
            CurrentConfiguration = Configurations.FirstOrDefault(x => x.ID == SmartTagsCreator.LastSelectedTaggingConfigGuid) ?? Configurations.FirstOrDefault();
        }

        public ObservableCollection<TaggingConfiguration> Configurations { get; }

        public TaggingConfiguration CurrentConfiguration
        {
            get => _currentConfiguration;
            set
            {
                // SetProperty returns false when the value has not changed, so reselecting the
                // same configuration does not republish the event. A null value is published as
                // well, which clears the tree.
                if (SetProperty(ref _currentConfiguration, value))
                    _eventAggregator.GetEvent<RepositoryChangedEvent<TaggingConfiguration>>().Publish(value);
            }
        }

        public ICommand NewCommand { get; }

        public ICommand DuplicateCommand { get; }

        public ICommand DeleteCommand { get; }

        public TaggingConfiguration New()
        {
            // The default name is "New configuration", or its localized form. UniqueName adds a
            // number when that name is already taken.
            return Add(new TaggingConfiguration { Name = UniqueName(Ac.Mui.Localization.GetString("NewConfiguration", "New configuration")) });
        }

        public TaggingConfiguration Duplicate()
        {
            // The XML round trip gives a deep copy that shares no objects with the original. Only
            // members that XmlSerializer writes are carried over to the copy.
            var serializer = new XmlSerializer(typeof(TaggingConfiguration));
            var writer = new StringWriter();
            serializer.Serialize(writer, CurrentConfiguration);
            var copy = (TaggingConfiguration)serializer.Deserialize(new StringReader(writer.ToString()));
            // A fresh ID gives the copy its own file. Without it, Save would write the copy over
            // the original's file.
            copy.ID = Guid.NewGuid();
            copy.Name = UniqueName(CurrentConfiguration.Name);
            return Add(copy);
        }

        public void Delete()
        {
            // The configuration stays in the repository until Save runs. Closing the window
            // without OK leaves its file in place.
            _deleted.Add(CurrentConfiguration);
            Configurations.Remove(CurrentConfiguration);
            CurrentConfiguration = Configurations.FirstOrDefault();
        }

        public void Save()
        {
            // Deletions run before the writes, then every remaining configuration is rewritten,
            // whether or not it changed.
            foreach (var configuration in _deleted)
                _repository.Delete(configuration.ID.ToString());
            _deleted.Clear();

            foreach (var configuration in Configurations)
                _repository.Save(configuration.ID.ToString(), configuration);
        }

        private TaggingConfiguration Add(TaggingConfiguration configuration)
        {
            Configurations.Add(configuration);
            CurrentConfiguration = configuration;
            return configuration;
        }

        private string UniqueName(string name)
        {
            var unique = name;
            // Names are compared case-sensitively. If "New configuration" and "New configuration
            // 1" both exist, the loop tries 1 and then 2, and returns "New configuration 2".
            for (int i = 1; Configurations.Any(x => x.Name == unique); i++)
                unique = name + " " + i;
            return unique;
        }
    }
}
