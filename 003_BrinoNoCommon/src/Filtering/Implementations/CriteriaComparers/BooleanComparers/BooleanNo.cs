/*
 * Criteria comparer that passes an element whose provided value reads as false, meaning its string
 * form is "0" or "false" in any case.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers
{
    public class BooleanNo<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public static string BooleanNoGuid = "BF1D181F-C4A1-48B3-9791-F2FF94A25EF5";

        /// <summary>
        /// The criteria argument is ignored. A null value gives a null string, so neither test
        /// matches and the result is false; for example "False" passes but "2" does not.
        /// </summary>
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {
            var resultValue = valueProvider.Provide(e);
            var val = resultValue?.ToString();

            return val == "0" || val?.ToLower() == "false";
        }



        public string Guid { get; set; } = BooleanNoGuid;
        public string Name { get; set; } = Localization.GetString("globalCaptionNo", "No");
    }
}
