/*
 * Case-insensitive inequality comparer. Both sides are turned into lowercased strings, with null
 * treated as empty, and the element passes when they differ.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringNotEqual<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {

            // A null value against a null or empty criteria fails, because both become "". For
            // example, "ABC" against "abc" fails, and "abc" against "abd" passes.
            var criteriaToEvaluate = (criteria ?? "").ToString().ToLower();
            var evaluatedValue = (valueProvider.Provide(e)?.ToString() ?? "").ToLower();

            return evaluatedValue != criteriaToEvaluate;
        }


        public string Guid { get; set; } = "314AA3C6-BFBB-443F-9010-BD8F77BDC2FE";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchDoesNotEqual", "is not equal");
    }
}
