using Ac.Mui;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// The comparer of the "no filter" line: every item meets it, whatever its value.
    /// </summary>
    public class EmptyCriteriaComparer<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
        public static string EmptyCriteriaComparerGUID = "00000000-0000-0000-0000-000000000000";

        public bool MeetsCriteria(TElement e, IValueGeterAndSetter<TElement, TParameter, object> valueProvider, object criteria)
        {
            return true;
        }

        public string Guid { get; set; } = EmptyCriteriaComparerGUID;
        public string Name { get; set; } = Localization.GetString("globalCaptionNone", "(none)");
    }
}
