using System.Collections.Generic;
using System.Data;
using BrinoNo.ElementExtentions;

namespace BrinoNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A browser controller that adds its own columns and values to the element table before the
    /// browser shows it.
    /// </summary>
    public interface IBidBrowserDataProceeder
    {
        void PrepareBidBrowserData(DataTable dataTable, ref Dictionary<string, ParameterInfo> allParameters);
    }
}
