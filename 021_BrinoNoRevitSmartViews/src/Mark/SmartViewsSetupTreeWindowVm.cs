/*
 * View model for the setup tree window: it wraps the given SmartViewsWorkShopmanager in a
 * SmartViewsSetupConfigurationVm and adds one tree node carrying two tabs. When the manager has no
 * SmartViewsConfig, the constructor returns early, leaving SAS null and adding no node.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.SmartViews.Mark.SmartViewsSetup;
using BrinoNo.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.UI;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.SmartViews.Mark
{
    public class SmartViewsSetupTreeWindowVm : TreeWindowVM
    {
        public SmartViewsSetupConfigurationVm SAS { get; set; }

        public SmartViewsSetupTreeWindowVm(SmartViewsWorkShopmanager sas,UIApplication uiApp, BitmapImage titleImg = null)
        {
            if (sas.SmartViewsConfig==null) return;

            // Each window gets its own EventAggregator, so events are not shared with other
            // windows.
            SAS = new SmartViewsSetupConfigurationVm(sas, uiApp, new Prism.Events.EventAggregator(), titleImg);
          
            InitTabs();
        }
        /// <summary>
        /// Both tabs and the node share the same SAS instance, so edits made in one tab are visible
        /// in the other.
        /// </summary>
        void InitTabs()
        {
            var valuesTab = new SmartViewsSetupConfigurationTab {Data = SAS};
            var detailViewTab = new SmartViewsDetailViewConfigurationTab{ Data = SAS };

            const string name = "Smart Views Setup";
            var tabs = new ObservableCollectionEx<ITreeViewTabProvider> { valuesTab ,detailViewTab};
            
            var node = new TreeViewNodeProvider(name, tabs,"SmartViewsSetup") { Data = SAS };
            TreeNodes.Add(node);
        
        }
  
    }

  

}
