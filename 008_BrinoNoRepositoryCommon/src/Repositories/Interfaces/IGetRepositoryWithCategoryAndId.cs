namespace BrinoNo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Lists the items of one category, and finds any item by its id.
    /// </summary>
    public interface IGetRepositoryWithCategoryAndId<T> : IGetRepositoryWithCategory<T>
    {
    }
}
