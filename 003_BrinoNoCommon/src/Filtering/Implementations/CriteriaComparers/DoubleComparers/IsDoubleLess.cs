/*
 * Numeric comparer that passes an element whose provided value, parsed as a double, is strictly
 * less than the criteria parsed the same way.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleLess<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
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


            // If either side fails to parse, the result is false. For example, value "2" against
            // criteria "3" passes, while "3" against "3" fails under the plain <.
            if (double.TryParse(resultValue?.ToString(), out valueToCheckNum)
                && double.TryParse(criteriaToEvaluate?.ToString(), out startCriteriaValueNum))
            {
                return valueToCheckNum < startCriteriaValueNum;
            }

            return false;
        }
        public string Guid { get; set; } = "18FF6F51-10F5-4441-A6BB-EED93A8C0BB8";
        public string Name { get; set; } = Localization.GetString("globalCaptionIsLess", "is less");
    }
}
