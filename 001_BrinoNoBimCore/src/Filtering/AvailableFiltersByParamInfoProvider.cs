/*
 * Turns parameter descriptors into filter line choices for elements. Each choice reads the
 * parameter through the descriptor's own provider and offers numeric or text comparisons, chosen
 * by the storage type.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers;
using BrinoNo.Common.Filtering.Implementations.FiltersBy;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;

namespace BrinoNo.BimCore.Filtering
{
    /// <summary>
    /// One filter line choice for each parameter, with the comparisons its kind of value allows.
    /// </summary>
    public class AvailableFiltersByParamInfoProvider : IValueProvider<IEnumerable<ParamInfo>, IEnumerable<IFilterBy<Element, Parameter, object>>>
    {
        private readonly DocumentContainer _docH;

        public AvailableFiltersByParamInfoProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<IFilterBy<Element, Parameter, object>> Provide(IEnumerable<ParamInfo> parameters)
        {
            // A null list gives no choices. Descriptors without a ParameterProvider are dropped,
            // since such a choice could read no value. The Guid is carried over, so a choice can
            // be matched back to its descriptor.
            return (parameters ?? Enumerable.Empty<ParamInfo>()).Where(p => p.ParameterProvider != null).Select(p => (IFilterBy<Element, Parameter, object>)new ElementFilterBy<Element, Parameter>
            {
                // Double and Integer storage get the numeric comparers. String, ElementId and None
                // storage fall to the text comparers.
                Name = p.Name,
                Guid = p.Guid,
                ValueProvider = p.ParameterProvider,
                Criterias = p.ParamStorageType == StorageType.Double || p.ParamStorageType == StorageType.Integer
                    ? CriteriaProvider<Element, Parameter>.GetAllDoubleCriteriaComparers()
                    : CriteriaProvider<Element, Parameter>.GetAllStringCriteriaComparers(),
            }).ToList();
        }
    }
}
