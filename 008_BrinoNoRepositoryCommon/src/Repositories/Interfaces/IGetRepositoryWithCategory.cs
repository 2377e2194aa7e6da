using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Also lists the items that belong to one category.
    /// </summary>
    public interface IGetRepositoryWithCategory<T> : IGetRepositoryWithMaybe<T>
    {
        IEnumerable<T> GetForCatagory(BuiltInCategory category);
    }
}
