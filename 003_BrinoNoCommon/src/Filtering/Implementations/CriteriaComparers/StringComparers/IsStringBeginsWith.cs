/*
 * Keeps an item when its provided value, read as text, starts with the criteria text, ignoring
 * case.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    /// <summary>
    /// Case-insensitive prefix match; null on either side becomes empty text, so a blank criteria
    /// matches every item.
    /// </summary>
    public class IsStringBeginsWith<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {
            // Both sides are lowered before comparing. For example, value "Wall-01" and criteria
            // "WA" become "wall-01" and "wa", which matches.
            var criteriaToEvaluate = (criteria ?? "").ToString().ToLower();
            var evaluatedValue = (valueProvider.Provide(e)?.ToString() ?? "").ToLower();
            return evaluatedValue.StartsWith(criteriaToEvaluate);
        }

        /// <summary>
        /// Fixed id, so every instance of this comparer is identified the same way.
        /// </summary>
        public string Guid { get; set; } = "2C8E5B14-7F3A-4D69-A0B1-6E9D4C3F2A85";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchBeginsWith", "begins with");
    }
}
