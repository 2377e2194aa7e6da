using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// Matches items that have a value: the value provider gives something other than null or
    /// blank text. The criteria argument is ignored.
    /// </summary>
    public class ParameterNotNullCriteriaComparer<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public static string ValueNotNullCriteriaComparerGUID = "5E0D7C31-6A43-4C8B-9D1E-2F6B0A9C8E11";

        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {
            return !string.IsNullOrWhiteSpace(valueProvider?.Provide(e)?.ToString());
        }

        public string Guid { get; set; } = ValueNotNullCriteriaComparerGUID;
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchHasValue", "has value");
    }
}
