using BrinoNo.Common.Filtering.Model;

namespace BrinoNo.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// One stored filter line: the filter and comparer by their guids, the typed criteria, and how
    /// the line joins the next one.
    /// </summary>
    public class PersistedFilter
    {
        public string FilterByGuid { get; set; } = string.Empty;

        public string CriteriaGuid { get; set; } = string.Empty;

        public string Criteria { get; set; } = string.Empty;

        public FilterBooleanOperation NextFilterJoinOperation { get; set; } = FilterBooleanOperation.And;
    }
}
