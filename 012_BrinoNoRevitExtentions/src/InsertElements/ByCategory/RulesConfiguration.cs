using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.Common.StorageClasses;
using BrinoNo.Revit.Extentions.InsertElements.InsertElements;

namespace BrinoNo.Revit.Extentions.InsertElements.ByCategory
{
    /// <summary>
    /// The insert rules of a library folder (RulesConfiguration.xml): for the elements of a
    /// category, which rule places a family hosted in a given way, with its default parameters.
    /// </summary>
    [Serializable]
    public class RulesConfiguration
    {
        public const string FileName = "RulesConfiguration.xml";

        public List<RulesConfigurationItem> Items { get; set; } = new List<RulesConfigurationItem>();

        /// <summary>
        /// Reads the configuration file of the library folder (the default file name when none is
        /// given); an empty configuration when there is none.
        /// </summary>
        public static RulesConfiguration init(UIApplication uiApp, string libraryLocation, string fileName)
        {
            string path = Path.Combine(libraryLocation ?? string.Empty, fileName ?? FileName);
            return File.Exists(path)
                ? (RulesConfiguration)BrinoNo.Utilities.SerializationUtils.Serializer.DeserializeXml(typeof(RulesConfiguration), path, false)
                : new RulesConfiguration();
        }

        public void Save(string libraryLocation)
        {
            BrinoNo.Utilities.SerializationUtils.Serializer.SerializeXml(this, Path.Combine(libraryLocation, FileName));
        }

        /// <summary>
        /// Lists in rules (Id, Name, RulesConfigurationItem) the rules for elements of the category
        /// that insert a family of the host type (every host type for General).
        /// </summary>
        public void SetDefault(int categoryId, int hostTypeId, DataRow dataRow, HostType hostType, ref DataTable rules, Category category, Element elementHost, DataGridView elements, FamilySymbolsData familySymbolsData)
        {
            foreach (RulesConfigurationItem item in Items.Where(i => i.HostCategoryId == categoryId && (hostType == HostType.General || i.InsertFamilyType == hostType)))
            {
                rules.Rows.Add(item.RuleUID, item.Name, item);
            }
        }

        /// <summary>
        /// A copy of the parameters of the rule held in the cell; item is that rule when not given.
        /// </summary>
        public RuleParameterSet GetParameterSet(DataGridViewCell cell, ref RulesConfigurationItem item)
        {
            if (item == null && cell.Value is Guid ruleUID)
            {
                item = Items.FirstOrDefault(i => i.RuleUID == ruleUID);
            }
            return item?.ParameterSet?.Clone() ?? new RuleParameterSet();
        }

        [Serializable]
        public class RulesConfigurationItem
        {
            public Guid RuleUID { get; set; } = Guid.NewGuid();
            public string Name { get; set; }
            public int HostCategoryId { get; set; }
            public ElementInserRulesType Rule { get; set; }
            public HostType InsertFamilyType { get; set; }
            public RuleParameterSet ParameterSet { get; set; } = new RuleParameterSet();

            public override string ToString() => Name;
        }

        public enum HostType
        {
            General,
            Window,
            Wall,
            Face,
            Line,
            Point,
            Ceiling,
            LocationPoint,
            AreaPlan,
            SpatialElement,
            SpatialElementCenter,
            PlumbingFixture
        }

        public enum LayoutRule
        {
            FixedDistance,
            MaximumSpacing,
            Single_Row
        }

        public enum LayoutDirection
        {
            SameWay,
            OppositeWay
        }
    }
}
