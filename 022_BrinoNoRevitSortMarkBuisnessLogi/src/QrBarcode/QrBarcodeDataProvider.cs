/*
 * Gathers the Revit data the QR/barcode generator needs. It resolves a target category from the
 * selection or a category picker dialog, collects that category's elements and parameters, and
 * turns a saved QrBarcodeConfiguration into a QrBarcodeManager. Per-category results are cached in
 * a dictionary keyed by BuiltInCategory, which can be passed in or replaced through the property,
 * so repeated conversions for a category skip element collection. Candidate elements are limited
 * to those with a category and at least one image-typed parameter. Most methods catch exceptions,
 * write them to debug output and return null or INVALID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using BrinoNo.BimCore.Filtering;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimCore.Services.CategoryProviders;
using BrinoNo.BimCore.Services.ElementFilterProviders;
using BrinoNo.BimCore.Services.ElementProviders;
using BrinoNo.BimCore.Services.Parameters;
using BrinoNo.BimCore.Utils;
using BrinoNo.BimTreeCore.Models.Categories;
using BrinoNo.BimTreeCore.Services.CategoryProviders;
using BrinoNo.BimTreeCore.UI.Categories;
using BrinoNo.Common.Filtering.Implementations.Filters.ElementFilters;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.Model;
using BrinoNo.Common.UI;
using BrinoNo.CommonControls.DTO;
using BrinoNo.CommonControls.Filtering.Implementations.Persistance;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.SortMark.BuisnessLogic.HelperClasses;
using BrinoNo.Revit.SortMark.Dto;
using BrinoNo.Utilities;
using BrinoNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.QrBarcode
{
    public class QrBarcodeDataProvider
    {
        private DocumentContainer _docH;

        public Dictionary<BuiltInCategory, CategoryElementsAndParameters> CachedCategoryAndElements { get => _cachedCategoryAndElements; set => _cachedCategoryAndElements = value; }
        private Dictionary<BuiltInCategory, CategoryElementsAndParameters> _cachedCategoryAndElements = new Dictionary<BuiltInCategory, CategoryElementsAndParameters>();
        /// <summary>
        /// A null categoryAndElements keeps the empty default cache instead of replacing it.
        /// </summary>
        public QrBarcodeDataProvider(DocumentContainer docH, Dictionary<BuiltInCategory, CategoryElementsAndParameters> categoryAndElements = null)
        {
            _docH = docH;
            if (categoryAndElements != null)
            {
                _cachedCategoryAndElements = categoryAndElements;
            }
        }
        /// <summary>
        /// Returns null unless the config has a mark parameter and sort-mark parts, the category
        /// yields data, and the mark parameter's GUID is found among the category's parameters.
        /// </summary>
        public QrBarcodeManager ConvertQrBarcodeConfigToParamInfo(QrBarcodeConfiguration config)
        {
            QrBarcodeManager result = null;
            try
            {
                if (config != null && config.MarkParameter != null && !CollectionUtils.IsNullOrEmptyIList(config.SortMarkParts))
                {
                    // CategoryId is stored as an integer and cast directly. A category that yields
                    // no data gets no cache entry, so it is collected again on every call.
                    BuiltInCategory bic = (BuiltInCategory)config.CategoryId;
                    if (_cachedCategoryAndElements == null || !_cachedCategoryAndElements.ContainsKey(bic))
                    {
                        var categoryElements = CollectDataForCategory(bic);
                        if (categoryElements != null)
                        {
                            _cachedCategoryAndElements[bic] = categoryElements;
                        }
                    }
                    if (_cachedCategoryAndElements != null && _cachedCategoryAndElements.ContainsKey(bic))
                    {
                        var categoryData = _cachedCategoryAndElements[bic];
                        // The saved filter rules are rebuilt into a live element filter against
                        // the filters available for this category's parameters.
                        var filter = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(config.FilterRules, categoryData.AvailableTypeFilters);
                        var markParam = categoryData.Parameters.Find(x => x.Guid == config.MarkParameter.Guid);
                        // Each part's parameter is looked up by GUID. A part whose parameter is
                        // not found still stays in the list, with a null parameter.
                        var parts = config.SortMarkParts.Select(x => new NumberingPart<ParamInfo>(categoryData.Parameters.Find(p => p.Guid == x.Guid), x.Spaces, x.StartNr, x.Prefix, x.Suffix, x.Letters,
                            x.SplitBy, x.TakeMember, x.TakeSymbols, x.RemoveSymbols, x.LineBreak, x.AppendUnits)).ToList();
                        if (markParam != null && !CollectionUtils.IsNullOrEmptyIList(parts))
                        {
                            result = new QrBarcodeManager(_docH, config.Type, markParam, parts, filter, config.QrDimensions, config.BarcodeDimensions);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            return result;
        }
        /// <summary>
        /// A selection takes priority: the category of the first selected element that has an image
        /// parameter. Only when no such element is selected is a single-category picker shown,
        /// built from the docH argument and listing categories that have such elements. Cancelling
        /// leaves INVALID.
        /// </summary>
        public BuiltInCategory GetCategory(DocumentContainer docH)
        {
            BuiltInCategory result = BuiltInCategory.INVALID;
            try
            {
                var imageParameterFilter = ConstructImageParameterFilter();

                var selectedElements = SelectionUtils.GetValidSelectedElements(_docH.UiDoc).ToList();
                selectedElements.RemoveAll(x => imageParameterFilter.Belongs(x.E) == false);
                if (!CollectionUtils.IsNullOrEmptyIList(selectedElements))
                {
                    result = (BuiltInCategory)selectedElements[0].E.Category.Id.IntegerValue;
                }
                else
                {
                    var categoriesVM = new CategoriesSelectionWithGroupingViewModel(docH, new
                                CategoriesVMProvider(docH, new CategoriesByModelElementsProvider(docH, null, imageParameterFilter)))
                    {
                        OnlyOneCategory = true,
                        AnnotationCategoriesVisible = false,
                        AnalyticalModelCategoriesVisible = false
                    };
                    CategoriesWithGroupingSelectMainView win = new CategoriesWithGroupingSelectMainView(categoriesVM);
                    win.Title = Localization.GetString("globalCaptionSelectCategory");
                    // Window settings are bound to an XML file only when this app-domain check
                    // passes.
                    if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                    {
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(win, "QRBarcodeGeneratorCatagorySel.xml", true);
                    }
                    bool? res = win.ShowDialog();
                    if (res.HasValue && res.Value)
                    {
                        var vm = win?.DataContext as CategoriesSelectionWithGroupingViewModel;
                        // OnlyOneCategory is set, so the first selected category is the chosen
                        // one.
                        result = vm?.SelectedCategories[0] ?? BuiltInCategory.INVALID;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            return result;
        }
        /// <summary>
        /// With fromSelection, the selection is used only when at least two selected elements have
        /// an image parameter. With zero or one, all elements of bic are collected instead; for
        /// example, one selected element gives the whole category. Bic is set from the argument,
        /// while Cat comes from the first element.
        /// </summary>
        public CategoryElementsAndParameters CollectDataForCategory(BuiltInCategory bic, bool fromSelection = false)
        {
            CategoryElementsAndParameters result = null;
            try
            {
                IEnumerable<IBimElement> elements = null;
                if (fromSelection)
                {
                    var imageParameterFilter = ConstructImageParameterFilter();
                    var items = SelectionUtils.GetValidSelectedElements(_docH.ActiveUiDocument).ToList();
                    items?.RemoveAll(x => imageParameterFilter.Belongs(x.E) == false);
                    if (!CollectionUtils.IsNullOrEmptyIList(items) && items.Count > 1)
                    {
                        elements = items;
                    }
                }
                if (elements == null)
                {
                    elements = CollectElements(bic);
                }
                if (elements != null && elements.Any())
                {
                    var parameters = CollectParameters(elements);
                    // Elements without any collectable parameters yield null, so nothing is cached
                    // for that category.
                    if (!CollectionUtils.IsNullOrEmptyIList(parameters))
                    {
                        result = new CategoryElementsAndParameters
                        {
                            Bic = bic,
                            Cat = elements.FirstOrDefault().E.Category,
                            Elements = elements,
                            Parameters = parameters,
                            AvailableTypeFilters = new
                                AvailableFiltersByParamInfoProvider(_docH).Provide(parameters).ToList(),
                        };
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            return result;
        }
        private IEnumerable<IBimElement> CollectElements(BuiltInCategory bic)
        {
            IEnumerable<IBimElement> result = null;
            try
            {
                ElementsProviderByCategories categoriesProvider =
                new ElementsProviderByCategories(_docH.CurrentProjectDocumentInfos,
                    new CategoryNotTypeElementsFilterProvider(false, null));
                // Elements are collected for this single category from the container's current
                // project document infos.
                result = categoriesProvider.Provide(new List<BuiltInCategory> { bic });
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            return result;
        }
        /// <summary>
        /// Returns null, not an empty list, when collection throws; the caller treats null and
        /// empty the same way.
        /// </summary>
        public List<ParamInfo> CollectParameters(IEnumerable<IBimElement> items)
        {
            try
            {
                var parameters = new ParamInfosByElementsProvider(_docH).Provide(items)?.ToList();
                return parameters;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            return null;
        }
        /// <summary>
        /// Builds the write-target choices: each image parameter, preceded by a
        /// create-shared-parameter entry, and, when addByConfig is true, a by-configuration entry
        /// before that. Example: two image parameters with addByConfig gives [by configuration,
        /// create shared, image1, image2]. A null imageParameters throws inside the try and returns
        /// null.
        /// </summary>
        public List<DisplayModel<ParamInfo>> CollectWriteToParameters(List<ParamInfo> imageParameters, bool addByConfig)
        {
            List<DisplayModel<ParamInfo>> result = null;
            try
            {
                result = new List<DisplayModel<ParamInfo>>(imageParameters.Select(x => new DisplayModel<ParamInfo>(x.Guid, x.NameSource, x)));
                var createShared = AdditionalCalculatedParamInfoUtils.ConstructCreateSharedParamParamInfo();
                result.Insert(0, new DisplayModel<ParamInfo>(createShared.Guid, createShared.Name, createShared));
                if (addByConfig)
                {
                    var sameConfig = AdditionalCalculatedParamInfoUtils.ConstructByConfigurationParamInfo();
                    result.Insert(0, new DisplayModel<ParamInfo>(sameConfig.Guid, sameConfig.Name, sameConfig));
                }

            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            return result;
        }
        /// <summary>
        /// Matches elements that have a category and at least one parameter whose definition data
        /// type is the Image reference spec. The == true turns a null from the conditional chain
        /// into false.
        /// </summary>
        public static IFilter<Element> ConstructImageParameterFilter()
        {
            ElementPredicateFilter elementPredicateFilter = new ElementPredicateFilter(x => x?.Category != null && x?.GetOrderedParameters()?.
                Any(p => p.Definition != null && p.Definition.GetDataType() == SpecTypeId.Reference.Image) == true);
            return elementPredicateFilter;
        }
    }
}
