/*
 * Case-insensitive "does not end with" comparer. Both sides are turned into lowercased strings,
 * with null treated as empty, and the element passes when the value does not end with the
 * criteria.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringDoesNotEndsWith< TElement, TParameter>:
    ICriteriaComparer< TElement, TParameter, object >
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        { 
            var meetsCriteria = false;
            var criteriaToEvaluate = (criteria ?? "").ToString().ToLower();
            var evaluatedValue = (valueProvider.Provide(e)?.ToString() ?? "").ToLower();
           
            // An empty or null criteria makes every element fail, because every string ends with
            // the empty string. For example, "Level 1" fails against "1" and passes against "2".
            if (!evaluatedValue.EndsWith(criteriaToEvaluate))
            {
                meetsCriteria = true;
            }

            return meetsCriteria;
        }
        public string Guid { get; set; } = "AA3CF92E-ABF6-4B9C-B59D-9FF003B408F2";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchDoesNotEndWith", "does not end with");
    }
}
