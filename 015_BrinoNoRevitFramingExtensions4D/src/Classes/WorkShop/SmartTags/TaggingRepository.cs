using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// The tagging configurations of the configuration root, one XML file each, in a folder per
    /// unit system, and the tag types of the current document.
    /// </summary>
    public class TaggingRepository
    {
        private static string _taggingConfigPath;
        private static Document _document;

        public static void SetTaggingConfigPath(Document doc)
        {
            _taggingConfigPath = Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(), "Tagging",
                doc.DisplayUnitSystem == DisplayUnit.IMPERIAL ? "Imperial" : "Metric");
        }

        public static void SetDocument(Document doc)
        {
            _document = doc;
        }

        public static ConfigurationFileRepository<TaggingConfiguration> GetRepository()
        {
            return new ConfigurationFileRepository<TaggingConfiguration>(_taggingConfigPath);
        }

        public static List<TaggingConfiguration> GetTaggingConfigs()
        {
            return GetRepository().Get();
        }

        /// <summary>
        /// The tagging configurations as choices, after "none" ("-1").
        /// </summary>
        public static List<GuidAndName> GetAllTaggingConfigs()
        {
            var all = new List<GuidAndName> { new GuidAndName("-1", Ac.Mui.Localization.GetString("globalListItemNone", "-- None --")) };
            all.AddRange(GetTaggingConfigs().Select(x => new GuidAndName(x.ID.ToString(), x.Name)));
            return all;
        }

        /// <summary>
        /// The loaded tag types that tag the category, as id and "Family : Type".
        /// </summary>
        public static List<GuidAndName> GetTagTypes(int category)
        {
            var tagCategories = TaggingRule.GetCategoryTagFromCategory(category).Select(x => (int)x).ToList();

            return new FilteredElementCollector(_document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(x => x.Family?.FamilyCategory != null && tagCategories.Contains(x.Family.FamilyCategory.Id.IntegerValue))
                .Select(x => new GuidAndName(x.Id.IntegerValue.ToString(), x.FamilyName + " : " + x.Name))
                .ToList();
        }
    }
}
