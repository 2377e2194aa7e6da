/*
 * Criteria comparer that passes an element unless its provided value reads as true, meaning unless
 * it is "1" or "true" in any case.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;


namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers
{
    public class BooleanNotYes<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public static string BooleanNotYesGuid = "A2F5578F-B861-4BA8-A162-A8EF6A41D989";
        /// <summary>
        /// The criteria argument is ignored. A null value passes, because null differs from both
        /// strings, and so do "0", "no" and the empty string.
        /// </summary>
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {
            var resultValue = valueProvider.Provide(e);
            var val = resultValue?.ToString();

            return val != "1" && val?.ToLower() != "true";
        }



        public string Guid { get; set; } = BooleanNotYesGuid;
        public string Name { get; set; } = Localization.GetString("globalCaptionNotYes", "is not equal Yes");
    }
}
