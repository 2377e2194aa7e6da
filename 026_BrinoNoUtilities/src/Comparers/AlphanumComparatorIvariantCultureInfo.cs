namespace BrinoNo.Utilities.Comparers
{
    /// <summary>
    /// Natural order of the items' text, ignoring case.
    /// </summary>
    public class AlphanumComparatorIvariantCultureInfo<T> : AlphanumComparatorFast<T>
    {
        public AlphanumComparatorIvariantCultureInfo() : base(true)
        {
        }
    }
}
