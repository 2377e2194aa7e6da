using System.Collections.Generic;
using BrinoNo.Common.Model;

namespace BrinoNo.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// Lets the user choose one of the items; null when nothing is chosen.
    /// </summary>
    public interface ISimpleListSelectionProvider<T>
    {
        List<DisplayModel<T>> AvailableItems { get; set; }

        T Provide();
    }
}
