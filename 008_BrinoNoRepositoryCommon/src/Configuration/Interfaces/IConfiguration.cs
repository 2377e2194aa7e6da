namespace BrinoNo.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A named configuration set, identified by its GUID.
    /// </summary>
    public interface IConfiguration
    {
        string GUID { get; set; }

        string ConfigurationName { get; set; }

        bool IsPedefinedConfig { get; set; }
    }
}
