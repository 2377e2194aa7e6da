namespace BrinoNo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A repository of one item that can also read it back.
    /// </summary>
    public interface IFullReaderRepository<T> : IRepository<T>
    {
        string FullPath { get; }

        T Read();
    }
}
