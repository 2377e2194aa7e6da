namespace BrinoNo.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// A stored filter line: what it filters by, the comparison and the value compared with.
    /// </summary>
    public class FilteringRule
    {
        public string FilterByGuid { get; set; }
        public string CriteriaGuid { get; set; }
        public string Criteria { get; set; }
    }
}
