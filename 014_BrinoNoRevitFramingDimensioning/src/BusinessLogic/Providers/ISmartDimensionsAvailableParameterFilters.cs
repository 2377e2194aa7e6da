using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The parameters elements can be filtered by, per category id.
    /// </summary>
    public interface ISmartDimensionsAvailableParameterFilters
    {
        Dictionary<int, List<IFilterBy<Element, Parameter, object>>> CachedParametersByCategory { get; }
    }
}
