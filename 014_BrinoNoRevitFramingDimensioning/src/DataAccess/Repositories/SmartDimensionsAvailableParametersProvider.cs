/*
 * Builds, once in the constructor, a map from each category id in use in the document to filters
 * for the shared parameters its elements carry. The map is not refreshed afterwards, so categories
 * or parameters added to the document later are missing from it until a new provider is made.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Implementations;
using BrinoNo.CommonControls.Filtering.Implementations.FiltersBy;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using BrinoNo.Revit.FramingDimensioning.Common.Providers.ParameterProviders;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// For each category that has elements in the document, a filter for each shared parameter
    /// its elements carry.
    /// </summary>
    public class SmartDimensionsAvailableParametersProvider : ISmartDimensionsAvailableParameterFilters
    {
        public SmartDimensionsAvailableParametersProvider(Document document, ISharedParameterProvider sharedParameterProvider)
        {
            // Category ids come from non-type elements that have a category and are made distinct,
            // so ToDictionary never meets a duplicate key. With the provider built by Create, each
            // category leads to another pass over the document's elements.
            CachedParametersByCategory = new FilteredElementCollector(document).WhereElementIsNotElementType()
                .Where(x => x.Category != null)
                .Select(x => x.Category.Id.IntegerValue)
                .Distinct()
                .ToDictionary(x => x, x => sharedParameterProvider.GetSharedParameters(x)
                    .Select(p => (IFilterBy<Element, Parameter, object>)ElementFilterByFactory.GetSharedParameterFilter(p, document))
                    .ToList());
        }

        public static SmartDimensionsAvailableParametersProvider Create(Document document)
        {
            // Wires in a shared parameter provider that reads this same document.
            return new SmartDimensionsAvailableParametersProvider(document, new DocumentSharedParameterProvider(new QuickProvider<Document>(document)));
        }

        public Dictionary<int, List<IFilterBy<Element, Parameter, object>>> CachedParametersByCategory { get; }
    }
}
