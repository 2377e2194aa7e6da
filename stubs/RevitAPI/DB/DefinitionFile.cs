// Stand-in for Revit's Autodesk.Revit.DB.DefinitionFile: a shared parameter file (Revit's tab-separated text format), read when opened and written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB
{
    public class DefinitionFile
    {
        private static readonly Dictionary<string, ForgeTypeId> DataTypes = new Dictionary<string, ForgeTypeId>
        {
            { "TEXT", SpecTypeId.String.Text },
            { "INTEGER", SpecTypeId.Int.Integer },
            { "YESNO", SpecTypeId.Boolean.YesNo },
            { "LENGTH", SpecTypeId.Length },
            { "NUMBER", SpecTypeId.Number },
            { "AREA", SpecTypeId.Area },
            { "VOLUME", SpecTypeId.Volume },
            { "ANGLE", SpecTypeId.Angle },
            { "MATERIAL", SpecTypeId.Reference.Material },
            { "IMAGE", SpecTypeId.Reference.Image },
        };

        private DefinitionFile(string filename)
        {
            Filename = filename;
            Groups = new DefinitionGroups(this);
        }

        public string Filename { get; }

        public DefinitionGroups Groups { get; }

        internal IEnumerable<ExternalDefinition> AllDefinitions => Groups.All.SelectMany(g => g.Definitions.All);

        /// <summary>
        /// Reads the file; null when it is missing or is not a shared parameter file.
        /// </summary>
        internal static DefinitionFile Open(string filename)
        {
            if (string.IsNullOrEmpty(filename) || !System.IO.File.Exists(filename)) return null;
            var file = new DefinitionFile(filename);
            var groupIds = new Dictionary<string, DefinitionGroup>();
            bool meta = false;
            foreach (string line in System.IO.File.ReadAllLines(filename))
            {
                string[] cells = line.Split('\t');
                switch (cells[0])
                {
                    case "META":
                        meta = true;
                        break;
                    case "GROUP" when cells.Length >= 3:
                        groupIds[cells[1]] = file.Groups.Add(cells[2]);
                        break;
                    case "PARAM" when cells.Length >= 6 && Guid.TryParse(cells[1], out Guid guid) && groupIds.TryGetValue(cells[5], out DefinitionGroup group):
                        group.Definitions.Add(cells[2], guid, DataTypeOf(cells[3]),
                            cells.Length > 7 ? cells[7] : string.Empty,
                            cells.Length <= 6 || cells[6] != "0",
                            cells.Length <= 8 || cells[8] != "0");
                        break;
                }
            }
            return meta ? file : null;
        }

        internal void Save()
        {
            var text = new StringBuilder();
            text.AppendLine("# This is a Revit shared parameter file.");
            text.AppendLine("# Do not edit manually.");
            text.AppendLine("*META\tVERSION\tMINVERSION");
            text.AppendLine("META\t2\t1");
            text.AppendLine("*GROUP\tID\tNAME");
            List<DefinitionGroup> groups = Groups.All.ToList();
            for (int i = 0; i < groups.Count; i++)
                text.AppendLine("GROUP\t" + (i + 1) + "\t" + groups[i].Name);
            text.AppendLine("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE\tHIDEWHENNOVALUE");
            for (int i = 0; i < groups.Count; i++)
                foreach (ExternalDefinition definition in groups[i].Definitions.All)
                    text.AppendLine(string.Join("\t", "PARAM", definition.GUID.ToString(), definition.Name, DataTypeName(definition.GetDataType()), "",
                        (i + 1).ToString(), definition.Visible ? "1" : "0", definition.Description, definition.UserModifiable ? "1" : "0", "0"));
            System.IO.File.WriteAllText(Filename, text.ToString());
        }

        private static ForgeTypeId DataTypeOf(string name) =>
            DataTypes.TryGetValue(name, out ForgeTypeId id) ? id : new ForgeTypeId(name);

        private static string DataTypeName(ForgeTypeId dataType)
        {
            foreach (KeyValuePair<string, ForgeTypeId> pair in DataTypes)
                if (pair.Value == dataType) return pair.Key;
            return dataType?.TypeId ?? "TEXT";
        }
    }
}
