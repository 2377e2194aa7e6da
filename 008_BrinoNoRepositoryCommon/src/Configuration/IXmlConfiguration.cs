using BrinoNo.Repository.Configuration.Interfaces;

namespace BrinoNo.Repository.Configuration
{
    /// <summary>
    /// A configuration set stored as one XML file.
    /// </summary>
    public interface IXmlConfiguration : IConfiguration
    {
    }
}
