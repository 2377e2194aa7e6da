/*
 * For an element, gathers the sort mark configurations of its category that have a configuration
 * parameter, wraps them as view models, and chooses the one to preselect. The repository comes
 * from the injected category provider. Preselection first tries the configuration GUID stored on
 * the element through the numbering schema, then falls back to the repository default. When no
 * usable configuration or default exists, a warning naming the category is shown with silent: true
 * and null is returned; any exception also yields null.
 */
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils.PersistanceUtils;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Repository.Common;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Providers
{
    public class SMConfigsWithLastNumberForCategoryProvider : ISMConfigsWithLastNumberProvider
    {
        private DocumentContainer _docH;
        private IValueProvider<Category, SMConfigRepository> _smConfigsRepositoryProvider;
        private IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;

        public SMConfigsWithLastNumberForCategoryProvider(
            DocumentContainer docH,
            IValueProvider<Category, SMConfigRepository> smConfigsRepositoryProvider,
            IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider)
        {
            _docH = docH;
            _smConfigsRepositoryProvider = smConfigsRepositoryProvider;
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
        }

        public SMConfigsWithLastNumberProviderResult Provide(Element e)
        {
            try
            {
                SMConfigRepository configRepo = _smConfigsRepositoryProvider.Provide(e.Category);

                // A repository with a null list, or with no entry that has a
                // ConfigurationParameter, gets the warning below.
                if (configRepo.Configurations != null && 
                    configRepo.Configurations.Any(x => x.Item.ConfigurationParameter != null))
                {
                    DeserializedObjectFromFile<SMConfig> defaultConfig = configRepo.GetDefaultConfig();
                    // The default is checked against the unfiltered list. If the filter below then
                    // removes it, the fallback lookup finds nothing and firstSelected can end up
                    // null.
                    if (defaultConfig != null && configRepo.Configurations.Any(x => x.Item.ConfigurationGUID == defaultConfig.Item.ConfigurationGUID))
                    {
                        List<SMConfig> configs = configRepo.Configurations.Select(x => x.Item).ToList();
                        // Drops entries with a blank GUID, a GUID of "-1", or no configuration
                        // parameter, so only numbered, parameter-bearing configurations reach the
                        // view models.
                        configs.RemoveAll(x => (string.IsNullOrWhiteSpace(x.ConfigurationGUID) || x.ConfigurationGUID == "-1") || x.ConfigurationParameter == null);
                        List<SMConfigAndLastNumberVM> res = SMConfigAndLastNumberVM.Convert(_docH.Doc, configs);
                        SMOneByOneElementNumber elementNumberingInfo =
                            _elementNumberSchemaProvider.Provide().GetInfo(e);
                        // Example: if the element stores GUID "A" and "A" survived the filter, "A"
                        // is preselected. If the element has no stored info, its GUID is blank, or
                        // "A" was filtered out, the default's GUID is tried next.
                        SMConfigAndLastNumberVM firstSelected = !string.IsNullOrWhiteSpace(
                            elementNumberingInfo?.ConfigurationGUID)
                            ? res.Find(x => x.Config.ConfigurationGUID == elementNumberingInfo.ConfigurationGUID)
                            : null;
                        firstSelected = firstSelected ?? res.Find(x =>
                            x.Config.ConfigurationGUID == defaultConfig.Item.ConfigurationGUID);
                        return new SMConfigsWithLastNumberProviderResult(res, firstSelected);
                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage1(
                            String.Format(Localization.GetString("messageNoAvailableConfigurationForCategory"), e.Category.Name),
                            MessageBoxIcon.Warning,
                            silent: true, topmost: false);
                    }
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(
                        String.Format(Localization.GetString("messageNoAvailableConfigurationForCategory"), e.Category.Name),
                        MessageBoxIcon.Warning,
                        silent: true, topmost: false);
                }
            }
            catch
            {
            }

            // Reached after either warning or after a swallowed exception, so callers must handle
            // a null result.
            return null;
        }
    }
}
