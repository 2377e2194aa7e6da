/*
 * Manages the smart views setup configurations, building on a generic manager that is given the
 * document's repository and a factory that wraps each configuration in a tree-window view model.
 * The constructor shows the form's create-new menu item and routes its clicks to this class's
 * handler. That handler builds a workshop manager whose smart view settings come from the active
 * document. It names the manager uniquely against the stored configuration names, persists it and
 * inserts it into the repository. It then calls ReloadUI if the insert succeeds and Reload if it
 * does not.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.CommonControls.UI.TreeConfiguration.Configuration;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;


namespace BrinoNo.Revit.SmartViews.Mark
{
    public class SmartViewsSetupConfigurationManager : GenericConfigManager<SmartViewsWorkShopmanager, SmartViewsSetupTreeWindowVm>
    {
        public SmartViewsSetupConfigurationManager(TreeConfigMainWindow form, UIApplication uiApp, string activateConfiguration = "", BitmapImage titleImg =null) :
            base
            (
                SmartViewsSetupRepository.GetRepository(uiApp.ActiveUIDocument.Document),
                x => new SmartViewsSetupTreeWindowVm(x, uiApp, titleImg),
                form,
                uiApp.ActiveUIDocument.Document,
                activateConfiguration
            )
        {
            SetGetValueReservedNames();
            form.TreeConfigCreateNewMenuItem.Visibility = Visibility.Visible;
            // The base handler is detached first, so a click runs only the override below and not
            // both.
            form.TreeConfigCreateNewMenuItem.Click -= base.btCreateNew_Click;
            form.TreeConfigCreateNewMenuItem.Click += btCreateNew_Click;
            SetIcon(titleImg);
        }
        public void btCreateNew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                var newconf = new SmartViewsWorkShopmanager();
                // The flag is true only while the settings are read from the document, and is
                // cleared before persisting, so the saved configuration is not marked predefined.
                newconf.IsPedefinedConfig = true;
                
                newconf.SmartViewsConfig = SmartViewConfig.GetConfig(_doc);
                newconf.IsPedefinedConfig = false;
                var configNames = GetConfigsFromrepository().Select(c=>c.ConfigurationName);
                newconf.ConfigurationName = TreeConfigurationSelectionViewModel.GetNonExestingName(Ac.Mui.Localization.GetString("NewConfig"), configNames);
                newconf.Persist("");
                // The name is recorded before the insert, so it is already set on either reload
                // path.
                _defaultConfigName= newconf.ConfigurationName;
                if (_repository.InsertToConfigurationsPartOrSheathing(newconf))
                {
                    ReloadUI(true);
                }
                else
                {
                    Reload(true);
                }
                
            }
            catch
            {
            }
            
        }

    }

}
