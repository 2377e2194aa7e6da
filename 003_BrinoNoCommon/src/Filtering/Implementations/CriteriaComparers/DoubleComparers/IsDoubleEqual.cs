/*
 * Numeric equality comparer for filtering. It parses the provided value and the criteria as
 * doubles and compares them with DoubleUtilities.IsDoublesEqual, so text that is not a number
 * never matches.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleEqual<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteriaToEvaluate)
        {
            var resultValue = valueProvider.Provide(e);

            // A null or blank criteria means no filter is applied: every element passes, even one
            // without a value.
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
           

            // Both strings must parse with double.TryParse under the current culture. A value of
            // "abc" or a criteria of "x" gives false rather than an exception, and "2" against
            // "2.0" parses to the same number on both sides.
            if (double.TryParse(resultValue?.ToString(), out valueToCheckNum)
                && double.TryParse(criteriaToEvaluate?.ToString(), out startCriteriaValueNum))
            {
                if (DoubleUtilities.IsDoublesEqual(valueToCheckNum, startCriteriaValueNum))
                {
                    return true;
                }
            }

            return false;
        }

        public string Guid { get; set; } = "AA2F96BA-DD70-4A00-84F3-0C4CD0E9EE82";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchEquals", "equals");
    }
}
