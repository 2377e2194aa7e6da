/*
 * Numeric inequality comparer. It parses the provided value and the criteria as doubles and passes
 * the element only when DoubleUtilities.IsDoublesEqual reports them different.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers
{
    public class IsDoubleNotEqual<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteriaToEvaluate)
        {
            var resultValue = valueProvider.Provide(e);

            // A null or blank criteria means no filter is applied, so every element passes.
            if (string.IsNullOrWhiteSpace(criteriaToEvaluate?.ToString()))
            {
                return true;
            }

            // With a non-blank criteria, an element with a null or blank value fails, even though
            // it is not equal to the criteria.
            if (string.IsNullOrWhiteSpace(resultValue?.ToString()))
            {
                return false;
            }

            var valueToCheckNum = 0.0;
            
            var startCriteriaValueNum = 0.0;


            // Text that does not parse also fails rather than counting as different. For example,
            // value "abc" against criteria "2" gives false, while "5" against "2" gives true.
            if (double.TryParse(resultValue?.ToString(), out valueToCheckNum)
                && double.TryParse(criteriaToEvaluate?.ToString(), out startCriteriaValueNum))
            {
                if (!DoubleUtilities.IsDoublesEqual(valueToCheckNum, startCriteriaValueNum))
                {
                    return true;
                }
            }

            return false;
        }
        public string Guid { get; set; } = "{4393E78B-5F20-4334-9CDA-5B57A1ECCB11}";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchDoesNotEqual", "is not equal");
    }
}
