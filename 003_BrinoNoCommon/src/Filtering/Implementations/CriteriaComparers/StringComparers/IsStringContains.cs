/*
 * Case-insensitive substring comparer. The criteria and the provided value are turned into
 * strings, with null treated as empty, and then lowercased; the element passes when the value
 * contains the criteria.
 */
using System.Linq;
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringContains<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        { 
            var meetsCriteria = false;
            var criteriaToEvaluate = (criteria ?? "").ToString().ToLower();
            var evaluatedValue = (valueProvider.Provide(e)?.ToString() ?? "").ToLower();
           
            // An empty or null criteria matches every element, because any string contains the
            // empty string. For example, "Wall Type" with criteria "TYPE" becomes "wall type" and
            // "type", which match.
            if (evaluatedValue.Contains(criteriaToEvaluate)
                ||evaluatedValue==criteriaToEvaluate)
            {
                meetsCriteria = true;
            }

            return meetsCriteria;
        }


        public string Guid { get; set; } = "F933E54F-3F84-4624-8301-B05F993EABB4";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchContains", "contains");
    }
}
