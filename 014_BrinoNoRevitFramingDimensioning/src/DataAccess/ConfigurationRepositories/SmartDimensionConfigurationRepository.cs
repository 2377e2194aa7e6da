using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    /// <summary>
    /// The dimensioning configurations of a folder, one XML file each.
    /// </summary>
    public class SmartDimensionConfigurationRepository : ConfigurationFileRepository<ElementMeasureRule>
    {
        public SmartDimensionConfigurationRepository(string directoryPath, Document doc) : base(directoryPath)
        {
        }
    }
}
