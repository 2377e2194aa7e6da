namespace BrinoNo.Revit.Extentions.VB
{
    /// <summary>
    /// An item with a value it is sorted by.
    /// </summary>
    public class ItemAndSortKey<T, K>
    {
        public T item;
        public K sortKey;

        public ItemAndSortKey(T item, K sortKey)
        {
            this.item = item;
            this.sortKey = sortKey;
        }
    }
}
