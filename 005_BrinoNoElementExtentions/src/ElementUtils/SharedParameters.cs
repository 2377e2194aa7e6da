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
    public static partial class SharedParameters
    {
        public partial class Definition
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
        /// folder and binds each to its categories (instance or type binding) in the document's
        /// open transaction. The user's shared parameter file is set back afterwards. True when
        /// every definition is bound; one that is bound already counts as bound.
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
            File.WriteAllText(path, text.ToString());

            Autodesk.Revit.ApplicationServices.Application application = document.Application;
            string userFile = application.SharedParametersFilename;
            bool allBound = true;
            try
            {
                application.SharedParametersFilename = path;
                DefinitionFile definitionFile = application.OpenSharedParameterFile();
                DefinitionGroup group = definitionFile.Groups.get_Item(groupName) ?? definitionFile.Groups.Create(groupName);
                foreach (Definition definition in definitions.Values)
                {
                    var options = new ExternalDefinitionCreationOptions(definition.Name, definition.DataType) { GUID = definition.Guid };
                    Autodesk.Revit.DB.Definition external = group.Definitions.get_Item(definition.Name) ?? group.Definitions.Create(options);
                    ElementBinding binding = definition.Instance
                        ? (ElementBinding)application.Create.NewInstanceBinding(definition.Categories)
                        : application.Create.NewTypeBinding(definition.Categories);
                    if (!document.ParameterBindings.Contains(external) && !document.ParameterBindings.Insert(external, binding))
                        allBound = false;
                }
            }
            catch (Exception)
            {
                allBound = false;
            }
            finally
            {
                application.SharedParametersFilename = userFile;
                if (deleteFile && File.Exists(path))
                    File.Delete(path);
            }
            return allBound;
        }
    }
}
