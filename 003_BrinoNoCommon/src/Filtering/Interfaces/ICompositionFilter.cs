/*
 * Filter contract that is built from a list of other filters.
 */
using System.Collections.Generic;

namespace BrinoNo.Common.Filtering.Interfaces
{
    public interface ICompositionFilter<T>:IFilter<T>
    {
        List<IFilter<T>> Filters { get; set; }
    }
}
