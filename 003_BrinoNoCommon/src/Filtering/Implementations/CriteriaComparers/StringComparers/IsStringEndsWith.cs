/*
 * Case-insensitive suffix comparer. Both sides are turned into lowercased strings, with null
 * treated as empty, and the element passes when the value ends with the criteria or equals it.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringEndsWith<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        { 
            

            var meetsCriteria = false;
            var criteriaToEvaluate = (criteria ?? "").ToString().ToLower();
            var evaluatedValue = (valueProvider.Provide(e)?.ToString() ?? "").ToLower();
           
            // An empty or null criteria matches every element. For example, "Floor-B" against "-b"
            // becomes "floor-b" and "-b", which match; a null value matches only an empty
            // criteria.
            if (evaluatedValue.EndsWith(criteriaToEvaluate)
                ||evaluatedValue==criteriaToEvaluate)
            {
                meetsCriteria = true;
            }

            return meetsCriteria;
        }


        public string Guid { get; set; } = "E9F2E6E2-C757-48BE-87A7-53CC72D9B534";
        public string Name { get; set; } = Localization.GetString("globalCaptionItemSearchEndsWith", "ends with");
    }
}
