namespace BrinoNo.Revit.Extentions.VB
{
    /// <summary>
    /// An item with a value it is sorted by.
    /// </summary>
    public class j<T, K>
    {
        public T item;
        public K d;

        public j(T item, K d)
        {
            this.item = item;
            this.d = d;
        }
    }
}
