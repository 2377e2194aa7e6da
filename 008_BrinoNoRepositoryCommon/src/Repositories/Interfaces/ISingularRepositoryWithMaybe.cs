namespace BrinoNo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A store of one object, which may hold none yet.
    /// </summary>
    public interface ISingularRepositoryWithMaybe<T> where T : class
    {
        Maybe<T> Get();

        void Save(T value);
    }
}
