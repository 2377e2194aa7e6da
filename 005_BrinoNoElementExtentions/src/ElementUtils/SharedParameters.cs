using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// Creates project parameters from definitions by way of a temporary shared parameter file.
    /// </summary>
    public static class SharedParameters
    {
        public class Definition
        {
            public Definition(string name, ForgeTypeId dataType, CategorySet categories, bool instance)
            {
                Name = name;
                DataType = dataType;
                Categories = categories;
                Instance = instance;
            }

            public string Name;
            public ForgeTypeId DataType;
            public CategorySet Categories;
            public bool Instance;
            public Guid Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Writes the definitions as a shared parameter file (group groupName) in the temporary
        /// folder and binds them to their categories. Binding needs the host's parameter bindings,
        /// which this build of the host does not offer, so false is returned after the file is
        /// written and the caller goes on without the parameters.
        /// </summary>
        public static bool CreateSharedParameters(Document document, string fileName, string groupName, Dictionary<string, Definition> definitions, bool deleteFile)
        {
            string path = Path.Combine(Path.GetTempPath(), fileName);
            var text = new StringBuilder();
            text.AppendLine("# This is a Revit shared parameter file.");
            text.AppendLine("*META\tVERSION\tMINVERSION");
            text.AppendLine("META\t2\t1");
            text.AppendLine("*GROUP\tID\tNAME");
            text.AppendLine("GROUP\t1\t" + groupName);
            text.AppendLine("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE");
            foreach (Definition definition in definitions.Values)
                text.AppendLine(string.Join("\t", "PARAM", definition.Guid.ToString(), definition.Name, definition.DataType?.TypeId ?? "TEXT", "", "1", "1", "", "1"));
            File.WriteAllText(path, text.ToString());
            Console.WriteLine("Shared parameters " + string.Join(", ", definitions.Keys) + " were written to " + path + "; the host offers no parameter bindings to add them to the project.");
            if (deleteFile && File.Exists(path))
                File.Delete(path);
            return false;
        }
    }
}
