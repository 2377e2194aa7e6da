/*
 * Edits the rules of one tagging configuration. It subscribes to RepositoryChangedEvent, so each
 * time the selection view model publishes a configuration, Load makes it current and fills Rules
 * from its TaggingRules. AddRule and RemoveRule change both the configuration's own list and the
 * Rules collection bound to the view, keeping the two in step. Each rule gets SetTagTypes called
 * before it is shown.
 */
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.WPFStyles.Base;
using Autodesk.Revit.UI;
using Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace BrinoNo.Revit.SmartTags.TreeView
{
    /// <summary>
    /// The tree of the configuration being edited: its rules, each with its details per view type.
    /// A configuration chosen in the selection is loaded with the tag types of the document.
    /// </summary>
    public class TaggingTreeViewModel : BindableBase
    {
        private TaggingConfiguration _configuration;
        private TaggingRule _selectedRule;

        public TaggingTreeViewModel(ITreeConfigView view, IEventAggregator eventAggregator, UIApplication uiApp)
        {
            // This subscription is the only path by which a configuration reaches this view model.
            // The selection publishes one as soon as it picks a current item.
            eventAggregator.GetEvent<RepositoryChangedEvent<TaggingConfiguration>>().Subscribe(Load);
            // The command parameter is converted to an int category. A value that Convert.ToInt32
            // cannot convert throws.
            AddRuleCommand = new RelayCommand(x => AddRule(Convert.ToInt32(x)));
            // RemoveRule is enabled only while a rule is selected.
            RemoveRuleCommand = new RelayCommand(x => RemoveRule(), x => SelectedRule != null);
        }

        public TaggingConfiguration Configuration
        {
            get => _configuration;
            private set => SetProperty(ref _configuration, value);
        }

        public ObservableCollection<TaggingRule> Rules { get; } = new ObservableCollection<TaggingRule>();

        public TaggingRule SelectedRule
        {
            get => _selectedRule;
            set => SetProperty(ref _selectedRule, value);
        }

        public ICommand AddRuleCommand { get; }

        public ICommand RemoveRuleCommand { get; }

        public void Load(TaggingConfiguration configuration)
        {
            Configuration = configuration;
            // Rules are cleared before the null check, so publishing null leaves the tree empty
            // with no configuration.
            Rules.Clear();
            if (configuration == null)
                return;

            foreach (var rule in configuration.TaggingRules)
            {
                // Called on each rule of the loaded configuration before it is added to Rules.
                rule.SetTagTypes();
                Rules.Add(rule);
            }
            // Selects the first rule, or null when the configuration has none.
            SelectedRule = Rules.FirstOrDefault();
        }

        /// <summary>
        /// Adds a rule for the category, with details for plan, section and elevation views.
        /// </summary>
        public TaggingRule AddRule(int category)
        {
            // Every new rule covers the three view types plan, section and elevation. It is
            // selected once added.
            var rule = new TaggingRule(new[] { ElementViewType.Plan, ElementViewType.Section, ElementViewType.Elevation }, category);
            rule.SetTagTypes();
            // This line needs a loaded configuration; with a null Configuration it throws a
            // NullReferenceException.
            Configuration.TaggingRules.Add(rule);
            Rules.Add(rule);
            SelectedRule = rule;
            return rule;
        }

        public void RemoveRule()
        {
            // Removes the selected rule from both lists, then selects the first rule left, or null
            // when none remain.
            Configuration.TaggingRules.Remove(SelectedRule);
            Rules.Remove(SelectedRule);
            SelectedRule = Rules.FirstOrDefault();
        }
    }
}
