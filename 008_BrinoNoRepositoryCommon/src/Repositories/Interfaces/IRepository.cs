namespace BrinoNo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// No path is passed; each implementation fixes where its item lives.
    /// </summary>
    public interface IRepository<T>
    {
        void Save(T item);

        void Delete();
    }
}
