using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrinoNo.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// ObservableCollection that can be filled from a sequence in one call.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
