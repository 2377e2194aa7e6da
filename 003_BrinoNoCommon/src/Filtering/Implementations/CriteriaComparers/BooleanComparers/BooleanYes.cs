/*
 * Criteria comparer that passes an element whose provided value reads as true, meaning its string
 * form is "1" or "true" in any case.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers
{
    public class BooleanYes<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public static string BooleanYesGuid = "9EFEAD10-E713-4A24-A382-243B25566344";

        /// <summary>
        /// The criteria argument is ignored. A null value gives a null string, so neither test
        /// matches and the result is false; for example "TRUE" passes but "yes" does not.
        /// </summary>
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {
            var resultValue = valueProvider.Provide(e);
            var val = resultValue?.ToString();

            return val == "1" || val?.ToLower() == "true";
        }



        public string Guid { get; set; } = BooleanYesGuid;
        public string Name { get; set; } = Localization.GetString("globalCaptionYes", "Yes");
    }
}
