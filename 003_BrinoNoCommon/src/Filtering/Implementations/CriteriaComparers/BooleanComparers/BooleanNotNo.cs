/*
 * Criteria comparer that passes an element unless its provided value reads as false, meaning
 * unless it is "0" or "false" in any case.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers
{
    public class BooleanNotNo<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public static string BooleanNotNoGuid = "0C3835D6-549F-4D13-A8E4-8D0D096A1C1A";
        /// <summary>
        /// The criteria argument is ignored. A null value passes, because null differs from both
        /// strings, and so do "1", "yes" and the empty string.
        /// </summary>
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {
            var resultValue = valueProvider.Provide(e);
            var val = resultValue?.ToString();

            return val != "0" && val?.ToLower() != "false";
        }



        public string Guid { get; set; } = BooleanNotNoGuid;
        public string Name { get; set; } = Localization.GetString("globalCaptionNotNo", "is not equal No");
    }
}
