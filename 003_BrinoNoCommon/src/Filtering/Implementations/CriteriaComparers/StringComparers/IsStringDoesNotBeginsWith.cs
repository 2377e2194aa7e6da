/*
 * Case-insensitive "does not begin with" comparer. Both sides are turned into lowercased strings,
 * with null treated as empty, and the element passes when the value does not start with the
 * criteria.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringDoesNotBeginsWith<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        { 
            var meetsCriteria = false;
            var criteriaToEvaluate = (criteria ?? "").ToString().ToLower();
            var evaluatedValue = (valueProvider.Provide(e)?.ToString() ?? "").ToLower();
           
            // An empty or null criteria makes every element fail, because every string starts with
            // the empty string. For example, "Door" fails against "do" and passes against "win".
            if (!evaluatedValue.StartsWith(criteriaToEvaluate))
            {
                meetsCriteria = true;
            }

            return meetsCriteria;
        }


        public string Guid { get; set; }= "4BE465E8-E2AA-438E-A5CC-BAEA8C291C66";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchDoesNotBeginWith", "does not begin with");
    }
}
