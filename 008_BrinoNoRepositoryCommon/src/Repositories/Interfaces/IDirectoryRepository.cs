using BrinoNo.Repository.Common;

using System.Collections.Generic;

namespace BrinoNo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A folder holding one file per item.
    /// </summary>
    public interface IDirectoryRepository<T>
    {
        string DirectoryPath { get; }

        /// <summary>
        /// Writes the item under the given name and returns the file's full path.
        /// </summary>
        string Save(string name, T item);

        /// <summary>
        /// Reads every item of the folder; files that cannot be read are left out.
        /// </summary>
        List<DeserializedObjectFromFile<T>> GetAll();
    }
}
