/*
 * Creates or updates the detail views of one main assembly and the other instances of its type.
 * The first constructor builds the main/secondary split itself from a single assembly, while the
 * second takes a ready-made split. Update refreshes the main assembly's views through
 * DetailViewMakeshiftAssemblyUpdaterSA and then, depending on the configuration, either deletes
 * the secondaries' views or updates each secondary with the same updater. A Cancelled result from
 * the updater stops all remaining work.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

using BrinoNo.ElementUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Create or Update detail views for smart assemblies.
    /// If views are only created for the primary assembly, the views of the other assemblies of the same type are deleted.
    /// </summary>
    public class SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager
    {
        private readonly UIDocument _uiDoc;

        private AssemblyInstance _assembly;
        private DefaultWorkShopmanager _workshopConfiguration = null;

        private MainAssemblyBase _mainAndSecondaryAssemblies;

        /// <summary>
        /// Create dimensions after updating detail views.
        /// </summary>
        private Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> _createDimensionsCallBack;

        public int CurrentProgressCounter;
        public int TotalProgressCounter;

        /// <summary>
        /// Used when only one assembly is known; the assembly fields must be set before
        /// InitMainAndSecondaryAssemblies runs, because it reads them.
        /// </summary>
        public SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(UIDocument uiDoc, AssemblyInstance assembly, DefaultWorkShopmanager workshopConfiguration,
            Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> createDimensionsCallBack)
        {
            _uiDoc = uiDoc;
            _assembly = assembly;
            _workshopConfiguration = workshopConfiguration;

            _mainAndSecondaryAssemblies = InitMainAndSecondaryAssemblies();
            _createDimensionsCallBack = createDimensionsCallBack;
        }

        public SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(UIDocument uiDoc, MainAssemblyBase mainAndSecondaryAssemblies, DefaultWorkShopmanager workshopConfiguration,
            Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> createDimensionsCallBack)
        {
            _uiDoc = uiDoc;
            _workshopConfiguration = workshopConfiguration;
            _mainAndSecondaryAssemblies = mainAndSecondaryAssemblies;
            _createDimensionsCallBack = createDimensionsCallBack;
        }

        /// <summary>
        /// Fetches every instance with the same type name and picks as main the one found by owning
        /// views, falling back to the first instance. For example, instances [X, Y, Z] with no main
        /// found give main X and secondaries [Y, Z]; an empty list gives a null main with no
        /// secondaries.
        /// </summary>
        private MainAssemblyBase InitMainAndSecondaryAssemblies()
        {
            List<AssemblyInstance> allAssembliesOfSameType = FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfType(_uiDoc.Document, _assembly.AssemblyTypeName);
            AssemblyInstance mainAssembly = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(allAssembliesOfSameType);
            if (mainAssembly == null && allAssembliesOfSameType.Any())
            {
                mainAssembly = allAssembliesOfSameType[0];
            }

            if (mainAssembly != null)
            {
                // The main assembly is removed so that the secondaries list holds only the other
                // instances.
                allAssembliesOfSameType.RemoveAll(x => x.Id == mainAssembly.Id);
            }

            MainAssemblyBase mainAndSecondaryAssemblies = new MainAssemblyBase(mainAssembly, allAssembliesOfSameType);
            return mainAndSecondaryAssemblies;
        }

        /// <summary>
        /// Does nothing when the configuration defers detail views to another command; otherwise it
        /// is the same as Update.
        /// </summary>
        public void Create()
        {
            if (_workshopConfiguration.AssemblyViewsConfig.CreateDetailViewsLaterWithOtherCommand == false)
            {
                Update();
            }
        }

        public void Update()
        {
            AssemblyInstance mainAssemblyAndItFrames = GetMainAssemblyAndItFrames();

            DetailViewMakeshiftAssemblyUpdaterSA updater = new DetailViewMakeshiftAssemblyUpdaterSA(_workshopConfiguration, _uiDoc, _createDimensionsCallBack);
            // The updater is told which assembly the new views belong to before each update call,
            // and this link is reset for every secondary below.
            updater.SetMainElementForLinkBetweenViewAndElement(mainAssemblyAndItFrames);

            if (updater.UpdateVirtualAssemblies(new List<AssemblyInstance>() { mainAssemblyAndItFrames }) == Result.Cancelled)
                return;

            // After update of the detail views of the mainAssembly
            if (CreateUpdateViewsOnlyForPrimaryAssembly())
            {
                // Delete-Orphaned-DetailViews
                foreach (AssemblyInstance assemblyInstance in _mainAndSecondaryAssemblies.AllAssembliesOfMainType)
                {
                    List<View> comparingAssemblyViews = updater.GetAllViewsOfHost(assemblyInstance, true);
                    DocumentUtils.Delete(comparingAssemblyViews, _uiDoc.Document);
                }
            }
            else
            {
                foreach (AssemblyInstance assemblyInstance in _mainAndSecondaryAssemblies.AllAssembliesOfMainType)
                {
                    updater.SetMainElementForLinkBetweenViewAndElement(assemblyInstance);
                    if (updater.UpdateVirtualAssemblies(new List<AssemblyInstance>() { assemblyInstance }) == Result.Cancelled)
                        return;
                }
            }
        }

        /// <summary>
        /// Updates only the given assemblies, with a new updater, and does nothing in primary-only
        /// mode. Exceptions are swallowed, so assemblies after a failure are skipped without any
        /// sign to the caller.
        /// </summary>
        public void UpdateSecondaryOnly(List<AssemblyInstance> secondary)
        {
            try
            {
                if (CreateUpdateViewsOnlyForPrimaryAssembly() == false)
                {
                    DetailViewMakeshiftAssemblyUpdaterSA updater = new DetailViewMakeshiftAssemblyUpdaterSA(_workshopConfiguration, _uiDoc, _createDimensionsCallBack);
                    foreach (AssemblyInstance assemblyInstance in secondary)
                    {
                        updater.SetMainElementForLinkBetweenViewAndElement(assemblyInstance);
                        if (updater.UpdateVirtualAssemblies(new List<AssemblyInstance>() { assemblyInstance }) == Result.Cancelled)
                            return;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// A missing configuration counts as primary-only, so Update then deletes the secondaries'
        /// views and UpdateSecondaryOnly does nothing.
        /// </summary>
        private bool CreateUpdateViewsOnlyForPrimaryAssembly()
        {
            if (_workshopConfiguration != null)
            {
                return _workshopConfiguration.AssemblyViewsConfig.CreateDetailViewsOnlyForPrimaryAssembly;
            }

            return true;
        }

        /// <summary>
        /// Returns the main assembly of the current split, which is null when the first constructor
        /// found no instance of the type.
        /// </summary>
        private AssemblyInstance GetMainAssemblyAndItFrames()
        {
            return _mainAndSecondaryAssemblies.MainAssemblie;
        }
    }
}
