/*
 * Regenerates the detail views of smart assemblies in batch. The selected instances are grouped by
 * assembly type name, each group gets a main assembly and its secondaries, and each group is
 * passed to SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager with a workshop configuration
 * and a dimensioning callback. The configuration for a main assembly comes from its instance
 * configuration, or else from the configuration repository by the name stored on the assembly.
 * Dimension settings come from the instance configuration, or else from configs read from disk
 * once and reused. After the groups are updated, a second pass applies the sheet template to each
 * main assembly's views, while a progress bar allows cancelling between groups.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData.Entities;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using BrinoNo.Revit.FramingExtensions4D.Events.StartingArguments;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using BrinoNo.Revit.FramingExtensions4D.Views.Controls.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Views.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.ViewUpdater;

using BrinoNo.ElementUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.SmartAssemblies
{
    /// <summary>
    /// Update AssemblyViews of smart assemblies.
    /// The selected assemblies are grouped by assembly type name and the detail views are updated per main assembly and its secondaries.
    /// </summary>
    public class DetailViewBatchUpdater
    {
        private Document _doc;

        private AssemblyViewConfigRepository _configRepository;
        private List<SmartAssembliesSettingsVM> _dimensionConfigsFromDisk = null;

        /// <summary>
        /// Loaded from the document on first read and then cached, so every group without an
        /// instance configuration shares one list; the setter can replace or clear the cache, and a
        /// cleared cache reloads on the next read.
        /// </summary>
        private List<SmartAssembliesSettingsVM> DimensionConfigsFromDisk
        {
            get
            {
                if (_dimensionConfigsFromDisk == null)
                {
                    _dimensionConfigsFromDisk = SmartAssembliesCache.GetAllDimensioningConfigsFull(_doc);
                }

                return _dimensionConfigsFromDisk;
            }
            set
            {
                _dimensionConfigsFromDisk = value;
            }
        }

        /// <summary>
        /// Created from the document on first use and reused by every later repository lookup in
        /// this instance.
        /// </summary>
        private AssemblyViewConfigRepository ConfigRepository
        {
            get
            {
                if (_configRepository == null)
                {
                    _configRepository = AssemblyViewConfigRepository.GetRepository(_doc);
                }

                return _configRepository;
            }
        }

        /// <param name="doc"></param>
        public DetailViewBatchUpdater(Document doc)
        {
            _doc = doc;           
        }

        /// <summary>
        /// Update all detail views of the selected assemblies.
        /// </summary>
        /// <param name="selectedAssemblies"></param>
        /// <returns></returns>
        public Result CreateUpdateDetailViews(List<AssemblyInstance> selectedAssemblies, Transaction tr, bool allAssembliesInProjectIsSelected)
        {
            Result result = Result.Succeeded;

            try
            {

                Ac.ProgressBar.Progress.Show(FramingLocalizationUtils.GetString("messageUpatingViews"), true);
                Ac.ProgressBar.Progress.ShowCancelButton();

                // Create list of main assemblies and their secondaries by type
                List<MainAssemblyAndSecondariesWithMainConfig> mainAssembliesAndTheirSecondaries = new List<MainAssemblyAndSecondariesWithMainConfig>();

                if (allAssembliesInProjectIsSelected)
                {
                    mainAssembliesAndTheirSecondaries = selectedAssemblies.GroupBy(x => x.AssemblyTypeName).Select(sameType =>
                    new MainAssemblyAndSecondariesWithMainConfig(FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(sameType), sameType.ToList())).ToList();
                }
                else
                {
                    // Only the first instance of each selected group is used; the list fetched
                    // from it replaces the selection for that type, so secondaries that were not
                    // selected are updated too.
                    foreach (IGrouping<string, AssemblyInstance> sameType in selectedAssemblies.GroupBy(x => x.AssemblyTypeName))
                    {
                        List<AssemblyInstance> allAssemblyInstancesFromProject = FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(sameType.FirstOrDefault());
                        mainAssembliesAndTheirSecondaries.Add(new MainAssemblyAndSecondariesWithMainConfig(FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(allAssemblyInstancesFromProject), allAssemblyInstancesFromProject.ToList()));
                    }
                }

                // Groups for which no main assembly was found are dropped, which also keeps the
                // next line from reading Id on a null main.
                mainAssembliesAndTheirSecondaries.RemoveAll(x => x.MainAssemblie == null);
                // The main assembly is taken out of its own secondaries list, so it is neither
                // counted nor updated twice.
                mainAssembliesAndTheirSecondaries.ForEach(x => x.AllAssembliesOfMainType.RemoveAll(y => y.Id == x.MainAssemblie.Id));

                // Counts each main plus all its secondaries; for example, main A with 3
                // secondaries and main B with 1 gives total = 2 + 4 = 6.
                int total = mainAssembliesAndTheirSecondaries.Count + mainAssembliesAndTheirSecondaries.Sum(x => x.AllAssembliesOfMainType.Count);
                int current = 0;

                // Update all main and secondary assemblies
                foreach (MainAssemblyAndSecondariesWithMainConfig mainSecondaries in mainAssembliesAndTheirSecondaries)
                {
                    try
                    {
                        // The counter moves by a whole group before that group is processed; with
                        // the example above the status shows 4 of 6, then 6 of 6.
                        current = current + mainSecondaries.AllAssembliesOfMainType.Count + 1;
                        Ac.ProgressBar.Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleSectionViews"), current, total));

                        // 1. Get Configurations and call update

                        // From Main Assembly instance config
                        var assemblieInstanceConfig = AssemblyInfo.GetInstanceConfiguration(mainSecondaries.MainAssemblie);

                        // Use the dimension configs of the instance config if it exists, otherwise fallback on config from disk
                        List<SmartAssembliesSettingsVM> dimensionConfig;
                        if (assemblieInstanceConfig != null)
                        {
                            dimensionConfig = assemblieInstanceConfig.DimensionConfigurations;
                        }
                        else
                        {
                            dimensionConfig = DimensionConfigsFromDisk;
                        }

                        // From Main Assembly instance config
                        DefaultWorkShopmanager mainAssemblyConfig;
                        // A configuration found here takes precedence; the repository is consulted
                        // only when the instance configuration or its Configuration is missing.
                        if (assemblieInstanceConfig != null && assemblieInstanceConfig.Configuration != null)
                        {
                            mainAssemblyConfig = assemblieInstanceConfig.Configuration;
                        }
                        else
                        {
                            // From repository by name in instance config
                            mainAssemblyConfig = GetAssemblyConfigurationFromRepository(mainSecondaries.MainAssemblie);
                        }


                        // Update views
                        if (mainAssemblyConfig != null)
                        {
                            // Stored on the group so that the sheet-template pass below can reuse
                            // it without resolving the configuration again.
                            mainSecondaries.MainAssemblyConfig = mainAssemblyConfig;

                            // The group itself is passed, so the manager uses this main/secondary
                            // split instead of searching the document for the type again.
                            SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager detailViewMakeshiftAssemblyUpdaterSA = new SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(new UIDocument(mainSecondaries.MainAssemblie.Document), mainSecondaries, mainAssemblyConfig,
                                SmartAssembliesAssemblyManager.GenerateCreateDimensionsCallBack(dimensionConfig, tr, mainSecondaries.MainAssemblie.Document));
                            detailViewMakeshiftAssemblyUpdaterSA.Update();
                        }

                        // Cancellation is checked only after a whole group is done; returning here
                        // skips the sheet-template pass, and the finally block still hides the
                        // progress bar.
                        if (Ac.ProgressBar.Progress.IsShown)
                        {
                            if (Ac.ProgressBar.Progress.WasTerminatedByUser)
                            {
                                return Result.Cancelled;
                            }
                        }
                    }
                    catch { }
                }

                // This pass runs only after every group's views exist, and it is not wrapped per
                // group, so an exception here ends the run with Failed.
                foreach (MainAssemblyAndSecondariesWithMainConfig mainSecondaries in mainAssembliesAndTheirSecondaries)
                {
                    UpdateAssembly.ApplySheetTemplate(mainSecondaries.MainAssemblie, CollectorUtils.GetAllAssemblyViews(mainSecondaries.MainAssemblie), mainSecondaries.MainAssemblyConfig, true, false);

                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        if (Ac.ProgressBar.Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }
            catch { result = Result.Failed; }
            finally
            {
                Ac.ProgressBar.Progress.Hide(true);
            }

            return result;
        }

        /// <summary>
        /// Reads the configuration name stored on the assembly and looks it up in the lazily loaded
        /// repository; returns null when the name is empty or whitespace, or when any step throws.
        /// </summary>
        public DefaultWorkShopmanager GetAssemblyConfigurationFromRepository(AssemblyInstance assembly)
        {
            try
            {
                AssemblyInfo assemblyInfo = AssemblyInfo.Get(assembly);
                if (!string.IsNullOrWhiteSpace(assemblyInfo.ConfigurationName))
                {
                    return ConfigRepository.GetConfiguration(assemblyInfo.ConfigurationName);
                }
            }
            catch { }

            return null;
        }

    }
}
