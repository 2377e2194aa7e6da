/*
 * Case-insensitive "does not contain" comparer. Both sides are turned into lowercased strings,
 * with null treated as empty, and the element passes when the criteria is absent from the value.
 */
using System.Linq;
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringDoesNotContains< TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        { 
           
            var meetsCriteria = false;
            var criteriaToEvaluate = (criteria ?? "").ToString().ToLower();
            var evaluatedValue = (valueProvider.Provide(e)?.ToString() ?? "").ToLower();
           
            // An empty or null criteria makes every element fail, because every string contains
            // the empty string. A null value becomes "", so it passes any non-empty criteria.
            if (!evaluatedValue.Contains(criteriaToEvaluate))
            {
                meetsCriteria = true;
            }

            return meetsCriteria;
        }


        public string Guid { get; set; } = "1BF6766B-EC0B-487A-AF74-14C3DC3069FC";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchDoesNotContain", "does not contain");
    }
}
