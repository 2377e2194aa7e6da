/*
 * Comparer that passes an element whose provided value, turned into a string, is not null, empty
 * or whitespace.
 */
using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    public class IsStringNotEmpty<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        /// <summary>
        /// The criteria argument is ignored. "  " fails as empty, while "0" passes because only
        /// blank text counts as empty.
        /// </summary>
        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {
            var resultValue = valueProvider.Provide(e);

            return !string.IsNullOrWhiteSpace(resultValue?.ToString());
        }
        public string Guid { get; set; } = "FC44DE42-A038-42F8-9CF3-49880894ECE0";
        public string Name { get; set; } = Localization.GetString("globalCaptionSearchNotEmpty", "not empty");
    }
}
