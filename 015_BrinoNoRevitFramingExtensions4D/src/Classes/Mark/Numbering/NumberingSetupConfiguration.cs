using System.IO;
using Autodesk.Revit.DB;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// How the framing tools number a project: the sort-mark configurations the frame hosts are
    /// sorted by, from the sort-mark configurations folder the setup links to.
    /// </summary>
    public class NumberingSetupConfiguration
    {
        public string ConfigurationName { get; set; }

        public SortElementsBySortMarkConfiguration SortFrameHosts { get; set; } = new SortElementsBySortMarkConfiguration();

        public ConfigurationFolderLink LinkToSortMark { get; set; } = new ConfigurationFolderLink();
    }

    /// <summary>
    /// The folder of another tool's configurations.
    /// </summary>
    public class ConfigurationFolderLink
    {
        public string Path { get; set; }

        public string GetPath()
        {
            return Path;
        }
    }

    /// <summary>
    /// The numbering setup of the framing tools, kept as NumberingSetup.xml in the root folder of
    /// the workshop and dimensioning configurations.
    /// </summary>
    public class NumberingSetupRepository
    {
        public const string FileName = "NumberingSetup.xml";

        public static NumberingSetupRepository GetRepository(Document doc)
        {
            return new NumberingSetupRepository();
        }

        public static string GetPath()
        {
            return System.IO.Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(), FileName);
        }

        /// <summary>
        /// The setup in use; null when none was saved.
        /// </summary>
        public NumberingSetupConfiguration GetDefaultConfiggg()
        {
            return ApplicationData.DeserializeXmlFromPath(typeof(NumberingSetupConfiguration), GetPath()) as NumberingSetupConfiguration;
        }

        public void Save(NumberingSetupConfiguration configuration)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(GetPath()));
            ApplicationData.SerializeXmlWithPath(configuration, GetPath());
        }
    }
}
