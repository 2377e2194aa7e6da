/*
 * Key provider that also carries a sort order, typed as SqlClient's SortOrder.
 */
using System.Data.SqlClient;

namespace BrinoNo.Common.Grouping
{
    public interface ISortingKeyProvider<T> : IKeyProvider<T>
    {
        SortOrder Order {get;set; }
    }
}
