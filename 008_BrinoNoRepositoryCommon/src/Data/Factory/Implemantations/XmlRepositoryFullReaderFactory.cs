using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Repository.Repositories.Interfaces;

namespace BrinoNo.Repository.Data.Factory.Implemantations
{
    /// <summary>
    /// Builds the repository of the XML file at the given path.
    /// </summary>
    public class XmlRepositoryFullReaderFactory<T> : IFactory<IRepository<T>, string>
    {
        public IRepository<T> Construct(string fullPath)
        {
            return new XmlRepositoryFullReader<T>(fullPath, new XmlFullReaderFactory<T>());
        }
    }
}
