/*
 * Pairs the workshop manager being edited in the Smart Views setup window with a
 * SmartViewsConfigManagerWithCommands built around it. The constructor reads the active Revit
 * document, creates the config manager and hands it the model as its default manager. It then
 * fills the model's SmartViewsConfig with dimensioning, tagging and view-template choices through
 * SmartViewsSetupView. SmartViewsSetupTreeWindowVm passes one instance as the data of both setup
 * tabs and of the tree node.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using BrinoNo.Repository.Configuration;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.SmartViews.Mark.SmartViewsSetup.Configuration;
using Autodesk.Revit.UI;
using Ac.Gui.Forms;
using Ac.Mui;
using Prism.Events;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.Repository.Common;
using Autodesk.Revit.Exceptions;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Utilities;
using System.Xml.Serialization;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using BrinoNo.Common.Collections;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Common.UI;
using BrinoNo.Revit.WPFStyles.Wpf.Notifiers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingDimensioning.Common.Factories;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using BrinoNo.Revit.FramingDimensioning.Plugin.VM;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
namespace BrinoNo.Revit.SmartViews.Mark
{
    public class SmartViewsSetupConfigurationVm
    {
        /// <summary>
        /// The model and the config manager are stored separately, so replacing one through its
        /// setter does not update the other's DefaultDefaultWorkShopmanager.
        /// </summary>
        private IWorkShopmanager _model;
        private readonly Document Doc;
        private SmartViewsConfigManagerWithCommands _configManager;

        public IWorkShopmanager Model
        {
            get { return _model; }
            set { _model = value; 
            }
        }



        #region Constructors


        public SmartViewsSetupConfigurationVm(IWorkShopmanager model, UIApplication uiApp, IEventAggregator eventAggregator, BitmapImage titleImg = null)
        {
            _model = model;
            // Requires an open document; ActiveUIDocument is null when none is active, and this
            // line would then throw.
            Doc = uiApp.ActiveUIDocument.Document;
            _configManager = new SmartViewsConfigManagerWithCommands(null, uiApp, "", titleImg);

            // Must run before the cast below, which reads the manager back from this property.
            _configManager.DefaultDefaultWorkShopmanager = _model;


            // The model must be a SmartViewsWorkShopmanager, otherwise the as-cast yields null and
            // reading SmartViewsConfig throws.
            var svc = (_configManager.DefaultDefaultWorkShopmanager as SmartViewsWorkShopmanager).SmartViewsConfig;
            // That method reads GLOBAL_SETTINGS.DocumentStatic rather than Doc, so the static must
            // already hold the document; any failure inside it is swallowed.
            SmartViewsSetupView.AssignDimensioningAndViewTemplateValues(svc);
        }


        #endregion




        #region Properties

      

        public SmartViewsConfigManagerWithCommands ConfigManager
        {
            get { return _configManager; }
            set
            {
                _configManager = value;
            }
        }

        #endregion

    }
}
