/*
 * Produces the predefined default batch numbering configuration, named "Default Configuration" and
 * flagged as predefined. The GUID is a fixed literal, so every call returns a new object with the
 * same identifier.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering
{
    using BrinoNo.Repository.Data.Factory.Interfaces;

    public class DefaultBatchNumberingConfigFactory
        : IFactory<BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering.Persistance.ElementsBatchNumeringConfiguration>
    {
        public DefaultBatchNumberingConfigFactory() { }
        public Persistance.ElementsBatchNumeringConfiguration Construct()
        {
            var config = new Persistance.ElementsBatchNumeringConfiguration();
            config.ConfigurationName = "Default Configuration";
            config.GUID = "27A687BC-B53A-4C46-90A1-1F8E62C91077";
            config.IsPedefinedConfig = true;
            return config;
        }
    }
}
