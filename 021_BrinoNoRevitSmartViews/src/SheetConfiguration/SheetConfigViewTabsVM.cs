/*
 * Wraps one sheet configuration as a tree-window view model with a single node holding two tabs,
 * one to select views and one for layout rules. The constructor stores the data and prepares it at
 * once against the active document. It refreshes view configs, filters and ordering, creates
 * layout rules with defaults only when none exist, then always fills titleblock, viewport type and
 * direction values. When SelectedViews is null, nothing is prepared and no node is added to
 * TreeNodes.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels;
using BrinoNo.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.UI;
using Ac.Mui;


namespace BrinoNo.Revit.SmartViews.SheetConfiguration
{
    public class SheetConfigViewTabsVM : TreeWindowVM
    {
        /// <summary>
        /// The node and both tabs share this same instance, so edits made through either tab act on
        /// one object.
        /// </summary>
        SheetConfigurationWorkShopManager _data;

        public SheetConfigViewTabsVM(SheetConfigurationWorkShopManager data, UIApplication uiApp)
        {
            _data = data;
            InitTabsAndData(uiApp);
        }
        private void InitTabsAndData(UIApplication uiApp)
        {
            var data = _data;
            var document = uiApp.ActiveUIDocument.Document;
            if (data.SelectedViews != null)
            {
                data.SelectedViews.SetupViewConfigs(document);
                data.SetFilterByParameters(document);
                data.SetOrderByData(document);
                // Existing rules keep their values; only a missing LayoutRules gets new defaults,
                // while the three Init calls below run in both cases.
                if (data.LayoutRules == null)
                {
                    data.LayoutRules = new LayoutRules();
                    data.LayoutRules.InitNewDefaultValues(document);
                }


                data.LayoutRules.InitTitleblockValues(document);
                data.LayoutRules.InitViewportTypeValues(document);
                data.LayoutRules.InitLayoutDirectionValues();
                var selectViewsTab = new SheetConfigSelectViewsTab()
                {
                    Data = data,
                    SheetConfigManagerWithCommands = new SheetConfigManagerWithCommands(uiApp, data),

                };


                var layoutRulesTab = new SheetConfigLayoutRulesTab()
                {
                    Data = data,
                };

                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>();
                tabs.Add(selectViewsTab);
                tabs.Add(layoutRulesTab);

                // The node label is a fixed string, whereas both tab names come from Localization.
                var node = new TreeViewNodeProvider("Smart Views Setup", tabs, "SmartViewsSetup")
                {
                    Data = data
                };

                TreeNodes.Add(node);
            }
        }


        /// <summary>
        /// The two nested tab types differ only in TAG and localized DisplayName; the select-views
        /// tab also carries the commands object.
        /// </summary>
        public class SheetConfigSelectViewsTab : MouseMoveChangeImageTabBase
        {

            public SheetConfigManagerWithCommands SheetConfigManagerWithCommands { get; set; }

            public SheetConfigSelectViewsTab()
            {
                TAG = "SheetSelectViewsConfigTab";
                DisplayName = Localization.GetString("TabNameSheetSelectViews");
            }
        }
        public class SheetConfigLayoutRulesTab : MouseMoveChangeImageTabBase
        {
            public SheetConfigLayoutRulesTab()
            {
                TAG = "SheetLayoutRulesConfigTab";
                DisplayName = Localization.GetString("TabNameSheetLayoutRules");
            }
        }
    }
}
