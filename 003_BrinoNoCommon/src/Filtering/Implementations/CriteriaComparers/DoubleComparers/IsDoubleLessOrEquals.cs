/*
 * Numeric comparer that passes an element whose provided value, parsed as a double, is less than
 * or equal to the criteria. The comparison is delegated to DoubleUtilities.IsLessOrEqual.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleLessOrEquals<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteriaToEvaluate)
        {
            var resultValue = valueProvider.Provide(e);

            // A null or blank criteria means no filter is applied, so every element passes.
            if (string.IsNullOrWhiteSpace(criteriaToEvaluate?.ToString()))
            {
                return true;
            }

            // With a non-blank criteria, an element with a null or blank value always fails.
            if (string.IsNullOrWhiteSpace(resultValue?.ToString()))
            {
                return false;
            }

            var valueToCheckNum = 0.0;

            var startCriteriaValueNum = 0.0;


            // Both strings must parse with double.TryParse under the current culture. Otherwise
            // the result is false, so a value such as "n/a" never passes.
            if (double.TryParse(resultValue?.ToString(), out valueToCheckNum)
                && double.TryParse(criteriaToEvaluate?.ToString(), out startCriteriaValueNum))
            {
                return DoubleUtilities.IsLessOrEqual(valueToCheckNum, startCriteriaValueNum);
            }

            return false;
        }
        public string Guid { get; set; } = "7ABBC0EE-1E27-404E-A9D9-203ADE7380C7";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchIsLessThanOrEqualsTo", "is less than or equals to");
    }
}
