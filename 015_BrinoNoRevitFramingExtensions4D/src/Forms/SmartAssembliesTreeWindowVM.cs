/*
 * Builds the view model for the smart assemblies settings window. It takes a settings object and
 * connects change notifications from that object and from its nested setting groups to one
 * handler. It then fills the inherited TreeNodes collection with seven nodes, each holding tab
 * providers. Whenever a watched setting changes, SettingsChangeed goes through every tab of every
 * node and uses reflection to call any public RefreshTabImages method with the current settings,
 * so the tab pictures follow the settings. The constructor connects the events first and then
 * calls TestInit, which ends with one forced refresh so the images match the starting settings.
 */
using System.Windows;
using System.Windows.Controls;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using BrinoNo.Revit.WPFStyles.ObservableCollections;
using System.ComponentModel;

namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class SmartAssembliesTreeWindowVM : TreeWindowVM
    {

        #region Variables

        private WPF_DOC_HACk _RDOC;

        public WPF_DOC_HACk RDOC
        {
            get { return _RDOC; }
            set
            {
                _RDOC = value;
            }
        }

        /// <summary>
        /// The only constructor overwrites this default with its argument.
        /// </summary>
        private SmartAssembliesSettingsVM _sas = new SmartAssembliesSettingsVM();
       

        public SmartAssembliesSettingsVM SAS
        {
            get { return _sas; }
            // Assigning here swaps only the reference. Handlers connected in the constructor stay
            // attached to the object passed there, and no image refresh is raised.
            set
            {
                _sas = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// eventAggregator defaults to null, and that value is written into the settings object as
        /// is, replacing whatever aggregator it held.
        /// </summary>
        public SmartAssembliesTreeWindowVM(SmartAssembliesSettingsVM sas, Prism.Events.IEventAggregator eventAggregator = null)
        {
            sas._eventAggregator = eventAggregator;
            _sas = sas;
            _sas.PropertyChanged += SettingsChangeed;
            // If MainElementPriorities or Priorities is null, the throw lands in the empty catch,
            // and the remaining subscriptions still run.
            try {
                _sas.MainElementPriorities.Priorities.ItemPropertyChanged += SettingsChangeed;
            }             catch { }
            // The main element visibility group is connected to its own SettingsChangeed handler
            // rather than this window's, so its changes do not refresh the tab images here.
            _sas.VisibilityMainElement.PropertyChanged += _sas.VisibilityMainElement.SettingsChangeed;
            _sas.VisibilityMainElement.PropertyChanged += _sas.VisibilityMainElement.SettingsChangeed;
            _sas.VisibilitySteelDetails   .PropertyChanged += SettingsChangeed;
            _sas.VisibilityConcreteDetails  .PropertyChanged += SettingsChangeed;
            _sas.MainElementSplitOnEquality.PropertyChanged += SettingsChangeed;
            _sas.HostedSteelSplitOnEquality   .PropertyChanged += SettingsChangeed;
            _sas.HostedConcreteSplitOnEquality.PropertyChanged += SettingsChangeed;
            _sas.RebarsSplitOnEquality        .PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.ParallelToViewPlane.PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.PerpendicularToViewPlane.PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.ParallelBarSetsInView.PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.SingleBarInView.PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.CommonDimensioningInView.PropertyChanged += SettingsChangeed;
            // ForEach runs once, at construction, so priority items added to the list later are
            // not subscribed.
            _sas.DimesnionPrioritys.Priority.ForEach(x => x.PropertyChanged += SettingsChangeed);
            _sas.DimesnionPrioritys.NotePositioningSettings.PropertyChanged += SettingsChangeed;

            // TreeNodes is filled only here, so a change raised before this point finds no nodes
            // and refreshes nothing.
            TestInit();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the tree in display order: main element geometry, hosted metal, hosted concrete,
        /// smart dimensions, rebar, dimensioning priority and note positioning. Each
        /// TreeViewNodeProvider gets a title, its tabs in order, a tag and a pack URI for its icon.
        /// </summary>
        private void TestInit()
        {
            var defaultMainElementTabs = new CommonDimensioningInViewTabProvider();
            var mainExtentionTabs = new DimensioningRulesTabProvider();
            var nonstandardCutTab = new NonStandartCutsTabProvider();
            var stdCuts = new StandartCutsTabProvider();
            var openingsTab = new OpeningsTabProvider();
            var mainSplitOnEquality = new MeSlitOnEqualityTabProvider();

            var steelDimensioningIinView1 = new HdCommonDimensioningInViewTabProvider();
            var steelDimensioningRules1 = new HdDimensioningRulesTabProvider();
            var steelDimensioningSplit1 = new HdSlitOnEqualityTabProvider();

            var concreteDimensioningInView1 = new HmCommonDimensioningInViewTabProvider();
            var concreteDimensioningRules1 = new HmDimensioningRulesTabProvider();
            var concreteDimensioningSplit1 = new HmSlitOnEqualityTabProvider();

            var smartDimensions = new SmartDimensioningTabProvider();

            var mainElementTree = new TreeViewNodeProvider("Main Element Geometry", new ObservableCollectionEx<ITreeViewTabProvider>
                {
                defaultMainElementTabs,
                mainExtentionTabs,
                nonstandardCutTab,
                stdCuts,
                openingsTab,
                mainSplitOnEquality,
                }, tag: "MainElementGeometry")
            {
                ImageResourceName = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\MainGeometry.png",
            };

            var steelElementTree = new TreeViewNodeProvider("Hosted Metal Details", new ObservableCollectionEx<ITreeViewTabProvider>
                {
                steelDimensioningIinView1,
                steelDimensioningRules1,
                steelDimensioningSplit1,
                }, tag: "HostedNestedDetails")
            {
                ImageResourceName = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\HostedDetails.png",
            };

            var concreteElementTree = new TreeViewNodeProvider("Hosted Concrete Details", new ObservableCollectionEx<ITreeViewTabProvider>
                {
                concreteDimensioningInView1,
                concreteDimensioningRules1,
                concreteDimensioningSplit1
                }, tag: "HostedNestedMasses")
            {
                ImageResourceName = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\HostedMasses.png",
            };

            var smartDefaults = new TreeViewNodeProvider("Smart Dimensions", new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    smartDimensions
                }, tag: "SmartDimensions")
            {
                ImageResourceName = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\SmartDimensions.png",
            };

            TreeNodes.Add(mainElementTree);
            TreeNodes.Add(steelElementTree);
            TreeNodes.Add(concreteElementTree);
            TreeNodes.Add(smartDefaults);

            var defaultRebarTabs = new RebarParallelAndPerpendicularTabProvider();
            var defaultRebarTabs2 = new RebarDimRulesTabProvider();
            var defaultRebarTabs3 = new RebarSplitOnEqualityTabProvider();
            var defaultRebarTabs4 = new RebarParallelBarSetsInViewTabProvider();
            var defaultRebarTabs5 = new RebarSingleBarInViewTabProvider();

            // The order of this list sets the tab order, not the numbering of the variables, so
            // the split-on-equality tab (defaultRebarTabs3) comes last.
            var rebarTrees = new TreeViewNodeProvider("Rebar Bars", new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    defaultRebarTabs,
                    defaultRebarTabs2,
                    defaultRebarTabs4,
                    defaultRebarTabs5,
                    defaultRebarTabs3
                }, tag: "Rebar")
            {
                ImageResourceName = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\Rebars.png"
            };

            TreeNodes.Add(rebarTrees);

            var prioritiesTabs = new DimensionPriorityTabProvider();
            var defaultPriorityTrees = new TreeViewNodeProvider("Dimensioning Priority & Notes", new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    prioritiesTabs,
                }, tag: "DimPriority")
            {
                ImageResourceName = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\DimensioningPriority.png",
            };

            TreeNodes.Add(defaultPriorityTrees);

            var notePositioningTabs = new NotePositioningTabProvider();
            // Uses the same tag string as the dimensioning priority node above.
            var notePosTrees = new TreeViewNodeProvider("Note Positioning", new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    notePositioningTabs,
                }, tag: "DimPriority")
            {
                ImageResourceName = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\NotePositioning.png",
            };

            TreeNodes.Add(notePosTrees);

            // All nodes are created and added regardless of HideOldUiOptions. The flag only sets
            // IsVisible on the hosted metal, hosted concrete and rebar nodes, and only here, at
            // build time.
            steelElementTree.IsVisible = !_sas.HideOldUiOptions;
            concreteElementTree.IsVisible = !_sas.HideOldUiOptions;
            rebarTrees.IsVisible = !_sas.HideOldUiOptions;

            // Null sender and args work because the handler ignores both. This call sets every
            // tab's image for the starting settings.
            SettingsChangeed(null, null);
        }
        /// <summary>
        /// Public so it can be attached to any PropertyChanged event. Tabs are matched by the
        /// method name RefreshTabImages rather than by an interface, so a tab without a public
        /// method of that name is skipped by the null check. An exception inside one tab is
        /// swallowed so the remaining tabs still refresh.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (var node in TreeNodes)
                    foreach (var tab in node.TabsProvider)
                    {try { 
                        var method = tab.GetType().GetMethod("RefreshTabImages");
                        method?.Invoke(tab, new object[] { this.SAS });
                        } catch { }
                    }
            }
            catch { }
        }
        #endregion

    }
}
