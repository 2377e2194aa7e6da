/*
 * Case-insensitive equality comparer. The criteria and the provided value are turned into
 * lowercased strings, with null treated as empty, and compared with ==.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringEqual<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        { 
            var meetsCriteria = false;
            var criteriaToEvaluate = (criteria ?? "").ToString().ToLower();
            var evaluatedValue = (valueProvider.Provide(e)?.ToString() ?? "").ToLower();
           
            // A null value and a null or empty criteria both become "", so they match. For
            // example, "ABC" equals "abc", but "abc " does not, because spaces are not trimmed.
            if (evaluatedValue == criteriaToEvaluate)
            {
                meetsCriteria = true;
            }

            return meetsCriteria;
        }


        public string Guid { get; set; } = "5857880D-44B1-4F4B-8421-EDEF4B720BE2";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchEquals", "equals");
    }
}
