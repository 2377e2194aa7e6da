/*
 * Drives a one-by-one sort-marking session for a configuration and category. It loads the stored
 * last-number record for the configuration, then builds a per-group numbering provider, a combined
 * element filter, an interactive picker and a marker. It marks an optional first element, then
 * elements the user picks one at a time, and each dialog result decides whether the element is
 * counted, skipped or ends the session. When at least one element was marked, the updated counters
 * are saved to the document and a summary is shown. StartMarking must run before MarkOneByOne,
 * because it creates the picker and marker the loop uses.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services
{
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using BrinoNo.ElementExtentions;
    using BrinoNo.Common.ValueProviders.Interfaces;
    using BrinoNo.ElementUtils.PersistanceUtils;
    using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
    using BrinoNo.CommonControls.UI.DialogService;
    using Autodesk.Revit.UI;
    using BrinoNo.Repository.Data.Factory.Interfaces;
    using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services.Elements;
    using BrinoNo.Common.Filtering.Interfaces;
    using BrinoNo.Common.Filtering.Implementations;
    using BrinoNo.Revit.SortMark.BuisnessLogic.Selection.Filters;

    using System;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMark.Controllers;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses;
    using System.Data;
    using BrinoNo.Revit.Extentions.Utilities;
    using Ac.Mui;
    using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services.SMNumbers;
    using BrinoNo.Utilities;
    using System.Linq;
    using System.Windows.Forms;

    public class OneByOneElementMarker
    {
        DocumentContainer _docH;
        IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;
        IValueProvider<Category, SMConfigRepository> _smConfigsRepositoryProvider;
        ElemenentForMarkingProviderFactory _elementProviderFactory;
        IProvider<Element> _elementForMarkingProvider;
        OneByOneMarker _marker;
        /// <summary>
        /// Elements marked in the current session; cleared at the start of each StartMarking so the
        /// summary count covers only that run.
        /// </summary>
        List<Element> _sortedElements = new List<Element>();

        public OneByOneElementMarker(DocumentContainer docH, IValueProvider<Category, SMConfigRepository> smConfigsRepositoryProvider,
            IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider)
        {
            _docH = docH;
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
            _smConfigsRepositoryProvider = smConfigsRepositoryProvider;
            _elementProviderFactory = new ElemenentForMarkingProviderFactory(_docH);
        }

        /// <summary>
        /// Returns true only when at least one element was marked and the counters were saved.
        /// Returns false when nothing was marked, and also when any exception escapes, in which
        /// case no message is shown.
        /// </summary>
        public bool StartMarking(SMConfig smConfig, Category cat, Element firstElement, List<Element> exludeElements)
        {
            try
            {
                _sortedElements.Clear();
                var SMOneByOneLastConfigNumber = BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas.SMOneByOneLastConfigNumberSchema.GetSMOneByOneLastConfigByConfig(_docH.Doc, smConfig, true);
                // Counters are grouped by the computed SortMarkGroupID column of the marker's
                // table and written into the sort-mark number parameter's column, so each set of
                // equal group-by values numbers on from its own last value.
                ISMNumberProvider smNumberFiller = new SMNumberProvider(_docH, SMOneByOneLastConfigNumber.LastNumbers, "SortMarkGroupID",
                    smConfig.PredefinedParameters.ParameterSortMarkNumber.ID().Value);
                var filterForElements = ConstructElementSelectionFilter(cat, smConfig, SMOneByOneLastConfigNumber);
                // Excluded elements are passed by unique id and become the picker's initial
                // already-selected list; a null list is passed on as null.
                _elementForMarkingProvider = _elementProviderFactory.Construct(Tuple.Create<int, List<string>, ICompositionFilter<Element>>(
                    cat.Id.IntegerValue, exludeElements?.Select(x => x.UniqueId).ToList(), filterForElements));
                _marker = new OneByOneMarker(_docH,
                                            new BrinoNo.CommonControls.UI.DialogService.MessageDialogService(),
                                            _smConfigsRepositoryProvider,
                                            smConfig, SMOneByOneLastConfigNumber, smNumberFiller, _elementNumberSchemaProvider);
                // The first element is marked only when it passes the same filter the picker uses.
                if (firstElement != null && filterForElements.Belongs(firstElement))
                {
                    var mr = _marker.MarkElement(firstElement);
                    if (mr == MessageDialogResult.Yes)
                    {
                        _sortedElements.Add(firstElement);
                    }
                }
                // Runs until the picker returns null or the marker answers with anything other
                // than Yes or Ignore.
                MarkOneByOne();
                if (_sortedElements != null && _sortedElements.Count > 0)
                {
                    // Copying the filler's counters back keeps the saved record in step with the
                    // numbers handed out during this session.
                    SMOneByOneLastConfigNumber.LastNumbers = smNumberFiller.LastNumbers;
                    // This method saves the counters only when something was marked.
                    var saver = BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas.SMOneByOneLastConfigNumberSchema.CreateSMOneByOneLastConfigNumberSchema();
                    saver.Save(_docH.Doc, SMOneByOneLastConfigNumber);
                    var msg = Localization.GetString("message002", _sortedElements.Count.ToString(),
                        cat.Name, smConfig.PredefinedParameters.ParameterSortMark.InternalDisplayName);
                    MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Information, true, false);
                    return true;
                }
                else
                {
                    var msg = Localization.GetString("messageNoProceededElements", "0", cat.Name);
                    MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Information, true, false);
                    return false;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Combines with AND two filters: one on the element's stored configuration GUID and
        /// last-number GUID, and the configuration's own sort-mark filter built over all elements
        /// of the category.
        /// </summary>
        ICompositionFilter<Element> ConstructElementSelectionFilter(Category category, SMConfig smConfig, SMOneByOneLastConfigNumber smConfigData)
        {
            var catElements = SortMarkCommon.GetElementsByCategory(_docH.Doc, category);
            var filterForElements = FilterSortMarkElements.ConstructCompositionFilter(catElements, smConfig);
            var filterForElementsFromSortMarkConfigGuid = new BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas.FIlter.SMOneByOneElementConfigGuidFilter(_elementNumberSchemaProvider,
                smConfigData.ConfigurationGUID, smConfigData.LastConfigNumberGUID);
            ICompositionFilter<Element> elementsFilter = new CompositeElementAndFilter<Element>();
            elementsFilter.Filters.Add(filterForElementsFromSortMarkConfigGuid);
            elementsFilter.Filters.Add(filterForElements);
            return elementsFilter;
        }

        /// <summary>
        /// Recursive: each Yes or Ignore answer adds one level, so the depth grows with the number
        /// of elements handled in a session. Yes records the element, Ignore skips it, and any
        /// other result stops.
        /// </summary>
        void MarkOneByOne()
        {
            var nextElement = _elementForMarkingProvider.Provide();
            if (nextElement != null)
            {
                var mr = _marker.MarkElement(nextElement);
                if (mr == MessageDialogResult.Yes)
                {
                    _sortedElements.Add(nextElement);
                    MarkOneByOne();
                }
                else if (mr == MessageDialogResult.Ignore)
                {
                    MarkOneByOne();
                }
            }
        }
    }
}
