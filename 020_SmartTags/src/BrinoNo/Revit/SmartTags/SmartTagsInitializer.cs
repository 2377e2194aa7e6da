/*
 * Prepares and serves the parameter filters offered when editing tagging rules. PrepareSmartTags
 * refreshes config paths on every call and, when needed, rebuilds shared static state: the
 * provider of per-category cached filters and a list of built-in filters, tied to the document
 * path last prepared. The two lookup methods only read that state, so PrepareSmartTags must have
 * run first. Each lookup returns either a copy of the built-in filters or the provider's cached
 * list for a category, with an empty filter placed first.
 */
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using BrinoNo.Common.Filtering.Implementations.FiltersBy;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Implementations;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.CommonControls.Filtering.Implementations.FiltersBy;
using BrinoNo.Revit.FramingDimensioning.Common.Providers;
using BrinoNo.Revit.FramingDimensioning.Common.Providers.ParameterProviders;
using BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.SmartTags
{
  public class SmartTagsInitializer : TaggingRepository
  {
    /// <summary>
    /// Null until SetupSmartTagsFilters assigns it.
    /// </summary>
    private static ISmartDimensionsAvailableParameterFilters TaggingAvailableFilterParametersProvider = (ISmartDimensionsAvailableParameterFilters) null;
    /// <summary>
    /// Returned as a copy when a category has no usable cache; replaced as a whole on each rebuild.
    /// </summary>
    private static List<IFilterBy<Element, Parameter, object>> _builtInFilters = new List<IFilterBy<Element, Parameter, object>>();
    /// <summary>
    /// PathName of the document the filters were last built for; PrepareSmartTags compares against
    /// it to skip a rebuild.
    /// </summary>
    private static string _docPathName = (string) null;

    /// <summary>
    /// A category counts as usable only if its cached list has more than one entry; otherwise the
    /// caller gets a fresh copy of the built-in filters.
    /// </summary>
    public static List<IFilterBy<Element, Parameter, object>> TaggingAvailableFilterParametersProviderByCategory(
      int category)
    {
      List<IFilterBy<Element, Parameter, object>> source = new List<IFilterBy<Element, Parameter, object>>((IEnumerable<IFilterBy<Element, Parameter, object>>) SmartTagsInitializer._builtInFilters);
      if (!TaggingAvailableFilterParametersProvider.CachedParametersByCategory.ContainsKey(category) || TaggingAvailableFilterParametersProvider.CachedParametersByCategory[category].Count <= 1)
        return source;
      // Changes the cached list itself so an empty choice sits first; the Any check stops repeated
      // calls from inserting a second one.
      if (!TaggingAvailableFilterParametersProvider.CachedParametersByCategory[category].Any<IFilterBy<Element, Parameter, object>>((Func<IFilterBy<Element, Parameter, object>, bool>) (x => (object) x is EmptyFilterBy<Element, Parameter>)))
        TaggingAvailableFilterParametersProvider.CachedParametersByCategory[category].Insert(0, (IFilterBy<Element, Parameter, object>) new EmptyFilterBy<Element, Parameter>());
      // This is the cache's own list, not a copy, so changes made by the caller persist in the
      // provider.
      return TaggingAvailableFilterParametersProvider.CachedParametersByCategory[category];
    }

    /// <summary>
    /// Resolves a rule to a category id, reported through elCategoryId, and returns the filter
    /// choices for it by the same rules as the category overload.
    /// </summary>
    public static List<IFilterBy<Element, Parameter, object>> TaggingAvailableFilterParametersProviderByRule(
      TaggingRule rule,
      out int elCategoryId)
    {
      elCategoryId = rule.Category;
      // A rule with category -1 gets a fixed id by group: groups 1, 2 and 3 share one id, while
      // groups 4 and 6 each get their own; other groups keep -1.
      if (elCategoryId == -1 && (rule.GroupId == 1 || rule.GroupId == 3 || rule.GroupId == 2))
        elCategoryId = -2009030;
      if (elCategoryId == -1 && rule.GroupId == 4)
        elCategoryId = -2001330;
      if (elCategoryId == -1 && rule.GroupId == 6)
        elCategoryId = -2001320;
      List<IFilterBy<Element, Parameter, object>> source = new List<IFilterBy<Element, Parameter, object>>((IEnumerable<IFilterBy<Element, Parameter, object>>) SmartTagsInitializer._builtInFilters);
      // Only group 1 gets a fallback category. Example: Category -1 with GroupId 1 becomes
      // -2009030; if that cache is missing or has at most one entry, -2000151 is tried, and if
      // that also fails the built-ins are returned with elCategoryId left at -2000151.
      if (!TaggingAvailableFilterParametersProvider.CachedParametersByCategory.ContainsKey(elCategoryId) || TaggingAvailableFilterParametersProvider.CachedParametersByCategory[elCategoryId].Count <= 1)
      {
        // Other groups return the built-in copy with elCategoryId still holding the first resolved
        // id.
        if (rule.GroupId != 1)
          return source;
        elCategoryId = -2000151;
        if (!TaggingAvailableFilterParametersProvider.CachedParametersByCategory.ContainsKey(elCategoryId) || TaggingAvailableFilterParametersProvider.CachedParametersByCategory[elCategoryId].Count <= 1)
          return source;
      }
      if (!TaggingAvailableFilterParametersProvider.CachedParametersByCategory[elCategoryId].Any<IFilterBy<Element, Parameter, object>>((Func<IFilterBy<Element, Parameter, object>, bool>) (x => (object) x is EmptyFilterBy<Element, Parameter>)))
        TaggingAvailableFilterParametersProvider.CachedParametersByCategory[elCategoryId].Insert(0, (IFilterBy<Element, Parameter, object>) new EmptyFilterBy<Element, Parameter>());
      return TaggingAvailableFilterParametersProvider.CachedParametersByCategory[elCategoryId];
    }

    /// <summary>
    /// Config paths are refreshed on every call, but filters are rebuilt only when the document
    /// path changes or is empty, or a full reload is forced.
    /// </summary>
    public static void PrepareSmartTags(
      UIApplication uiApp,
      ISmartDimensionsAvailableParameterFilters availableFiltersProvider = null,
      bool forceFullReload = false)
    {
      // Runs before the cache check, so config locations follow the current component and document
      // even when the filters are reused.
      SmartTagsInitializer.SetSmartTagsConfigPath();
      TaggingRepository.SetTaggingConfigPath(uiApp.ActiveUIDocument.Document);
      // The cache is keyed by PathName; an unsaved document has an empty path, so its filters are
      // always rebuilt.
      if (!string.IsNullOrEmpty(SmartTagsInitializer._docPathName) && SmartTagsInitializer._docPathName == uiApp.ActiveUIDocument.Document.PathName && !forceFullReload)
        return;
      SmartTagsInitializer.SetupSmartTagsFilters(uiApp, availableFiltersProvider);
      // Stored only after the rebuild completes, so if setup throws, the next call tries again.
      SmartTagsInitializer._docPathName = uiApp.ActiveUIDocument.Document.PathName;
    }

    /// <summary>
    /// Picks the configuration root for the running component and publishes it as the app-domain
    /// value ApplicationData_ConfigsRootPath.
    /// </summary>
    private static void SetSmartTagsConfigPath()
    {
      string path;
      // Wood framing, CLT or smart documentation components, or a common settings folder named
      // SmartViews, use the current path settings; others use the older settings object.
      if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation() || GLOBAL_STATE.CommonSettingFolderName == "SmartViews")
      {
        path = FramingConfigurationPathConfigUtils.GetPathSettings();
      }
      else
      {
        var pathSettingsOld = FramingConfigurationPathConfigUtils.GetPathSettingsOld();
        path = pathSettingsOld.GetPath();
      }
      // The Smart Assemblies component replaces either choice with the workshop and dimensioning
      // root folder.
      if (ConfigAppDomain.GetComponentDisplayName() == "Smart Assemblies")
        path = GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning();
      // For the first group of components the app-domain value is left unchanged.
      if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
        return;
      ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", path);
    }

    /// <summary>
    /// Binds the repository to the document, chooses the cached-filter provider and rebuilds the
    /// built-in filter list from that document.
    /// </summary>
    private static void SetupSmartTagsFilters(
      UIApplication uiApp,
      ISmartDimensionsAvailableParameterFilters availableFiltersProvider = null)
    {
      TaggingRepository.SetDocument(uiApp.ActiveUIDocument.Document);
      Document document = uiApp.ActiveUIDocument.Document;
      // A provider supplied by the caller is used as it is; otherwise one is built over the active
      // document and its shared parameters.
      if (availableFiltersProvider != null)
      {
        SmartTagsInitializer.TaggingAvailableFilterParametersProvider = availableFiltersProvider;
      }
      else
      {
        SmartTagsInitializer.TaggingAvailableFilterParametersProvider = (ISmartDimensionsAvailableParameterFilters) new SmartDimensionsAvailableParametersProvider(uiApp.ActiveUIDocument.Document, (ISharedParameterProvider) new DocumentSharedParameterProvider((IProvider<Document>) new QuickProvider<Document>(document)));
      }
      // These two filters come from the factory but have their ValueProvider replaced by
      // FamilyNameProvider and TypeNameProvider.
      ElementFilterBy<Element, Parameter> elementFilterBy1 = ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1002051), document, StorageType.String, (ForgeTypeId) null, false);
      elementFilterBy1.ValueProvider = (IValueGeterAndSetter<Element, Parameter, object>) new FamilyNameProvider();
      ElementFilterBy<Element, Parameter> elementFilterBy2 = ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1002050), document, StorageType.String, (ForgeTypeId) null, false);
      elementFilterBy2.ValueProvider = (IValueGeterAndSetter<Element, Parameter, object>) new TypeNameProvider();
      // The empty filter comes first, so the built-in list, like the cached lists, starts with a
      // no-filter choice. The last entry reads an ElementId-typed parameter, while the others are
      // string-typed.
      SmartTagsInitializer._builtInFilters = new List<IFilterBy<Element, Parameter, object>>()
      {
        {(IFilterBy<Element, Parameter, object>) new EmptyFilterBy<Element, Parameter>()},
        {(IFilterBy<Element, Parameter, object>) elementFilterBy1},
        {(IFilterBy<Element, Parameter, object>) elementFilterBy2},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1002500), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1002501), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1010103), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1140422), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1010109), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1010105), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1001405), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1001205), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1010108), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1010104), document, StorageType.String, (ForgeTypeId) null, true)},
        {(IFilterBy<Element, Parameter, object>) ElementFilterByFactory.GetBuiltinParameterFilter((BuiltInParameter) (-1001127), document, StorageType.ElementId, (ForgeTypeId) null, false)}
      };
    }
  }
}
