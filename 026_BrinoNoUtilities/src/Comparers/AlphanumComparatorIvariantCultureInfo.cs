namespace BrinoNo.Utilities.Comparers
{
    /// <summary>
    /// The natural order of AlphanumComparatorFast, letters compared without regard to case.
    /// </summary>
    public class AlphanumComparatorIvariantCultureInfo<T> : AlphanumComparatorFast<T>
    {
        public AlphanumComparatorIvariantCultureInfo() : base(true)
        {
        }
    }
}
