/*
 * Builds the interactive element picker for one-by-one marking from a tuple of category id, unique
 * ids to exclude and an element filter. Each call creates a new picker and a new selection filter
 * for it to wrap.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services.Elements
{
    using Autodesk.Revit.DB;
    using BrinoNo.Common.ValueProviders.Interfaces;
    using BrinoNo.Repository.Data.Factory.Interfaces;
    using BrinoNo.Common.Filtering.Interfaces;
    using BrinoNo.Revit.SortMark.BuisnessLogic.Selection.Filters;
    using BrinoNo.Utilities;
    using System.Collections.Generic;
    using BrinoNo.ElementExtentions;

    public class ElemenentForMarkingProviderFactory : IFactory<IProvider<Element>, System.Tuple<int, List<string>, ICompositionFilter<Element>>>
    {
        DocumentContainer _docH;

        public ElemenentForMarkingProviderFactory(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IProvider<Element> Construct(System.Tuple<int, List<string>, ICompositionFilter<Element>> categoryAndFilter)
        {
            var selectionFilter = new SelectionFilterForMarkingOneByOne(categoryAndFilter.Item1, categoryAndFilter.Item3);
            // A null or empty exclusion list is skipped; otherwise its ids seed
            // AlreadySelectedGuids, the same list the picker extends after each successful pick.
            if (!CollectionUtils.IsNullOrEmptyIList(categoryAndFilter.Item2))
            {
                selectionFilter.AlreadySelectedGuids.AddRange(categoryAndFilter.Item2);
            }
            return new ElementForMarkingProvider(_docH, selectionFilter);
        }
    }
}
