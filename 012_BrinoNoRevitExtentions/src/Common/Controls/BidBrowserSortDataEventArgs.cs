using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The columns a BidBrowser is asked to sort by, in order.
    /// </summary>
    public class BidBrowserSortDataEventArgs : EventArgs
    {
        public BidBrowserSortDataEventArgs(List<string> columns)
        {
            Columns = columns ?? new List<string>();
        }

        public List<string> Columns { get; }

        public bool Handled { get; set; }
    }
}
