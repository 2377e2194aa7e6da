namespace BrinoNo.Repository.Configuration
{
    /// <summary>
    /// A configuration that writes itself to its repository's folder, as the file of its name or
    /// of the name given.
    /// </summary>
    public interface IXmlConfigurationWithPersistance<T> where T : IXmlConfiguration
    {
        bool Persist(string name = "");
    }
}
