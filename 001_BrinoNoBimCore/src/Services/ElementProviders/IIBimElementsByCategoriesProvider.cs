using System.Collections.Generic;

using Autodesk.Revit.DB;

using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// Supplies the elements of the given categories.
    /// </summary>
    public interface IIBimElementsByCategoriesProvider : IValueProvider<IEnumerable<BuiltInCategory>, IEnumerable<IBimElement>>
    {
    }
}
