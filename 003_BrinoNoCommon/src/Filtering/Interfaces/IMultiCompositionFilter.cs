/*
 * Filter contract that is built from a list of composition filters.
 */
using System.Collections.Generic;

namespace BrinoNo.Common.Filtering.Interfaces
{
    public interface IMultiCompositionFilter<T>:IFilter<T>
    {
        List<ICompositionFilter<T>> Filters { get; set; }
    }
}
