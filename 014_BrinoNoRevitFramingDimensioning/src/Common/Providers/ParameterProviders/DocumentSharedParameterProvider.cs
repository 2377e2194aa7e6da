/*
 * Collects the shared parameters carried by the non-type elements of one category, asking the
 * provider for the document on each call so that the result follows whatever document it currently
 * gives.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingDimensioning.Common.Providers.ParameterProviders
{
    /// <summary>
    /// The shared parameters found on the elements of a category in the provided document.
    /// </summary>
    public class DocumentSharedParameterProvider : ISharedParameterProvider
    {
        private readonly IProvider<Document> _documentProvider;

        public DocumentSharedParameterProvider(IProvider<Document> documentProvider)
        {
            _documentProvider = documentProvider;
        }

        public List<Parameter> GetSharedParameters(int categoryId)
        {
            // Elements with no category are skipped before their ids are compared. Parameters are
            // grouped by their shared GUID and the first of each group is kept, so a parameter
            // carried by many elements appears once. A category with no elements gives an empty
            // list.
            return new FilteredElementCollector(_documentProvider.Provide()).WhereElementIsNotElementType()
                .Where(x => x.Category != null && x.Category.Id.IntegerValue == categoryId)
                .SelectMany(x => x.GetOrderedParameters())
                .Where(x => x.IsShared)
                .GroupBy(x => x.GUID)
                .Select(x => x.First())
                .ToList();
        }
    }
}
