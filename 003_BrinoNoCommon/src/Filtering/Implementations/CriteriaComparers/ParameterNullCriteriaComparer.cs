using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// Matches items without a value: the value provider gives null or blank text. The criteria
    /// argument is ignored.
    /// </summary>
    public class ParameterNullCriteriaComparer<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public static string ValueNullCriteriaComparerGUID = "9B4F2A60-1D7E-4E35-8C29-7A5D3E1F0B22";

        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {
            return string.IsNullOrWhiteSpace(valueProvider?.Provide(e)?.ToString());
        }

        public string Guid { get; set; } = ValueNullCriteriaComparerGUID;
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchHasNoValue", "has no value");
    }
}
