using System.Collections.Generic;

namespace BrinoNo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Lists its items, and finds one by its id (None when it holds no such item).
    /// </summary>
    public interface IGetRepositoryWithMaybe<T>
    {
        IEnumerable<T> Get();

        Maybe<T> Get(string id);
    }
}
