using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.ElementUtils
{
    public static partial class SharedParameters
    {
        public partial class Definition
        {
            public Definition(string name, ForgeTypeId dataType, CategorySet categories, ForgeTypeId group, bool instance)
                : this(name, dataType, categories, instance)
            {
                Group = group;
            }

            public Definition(string name, ForgeTypeId dataType, CategorySet categories, ForgeTypeId group, bool instance, bool hidden)
                : this(name, dataType, categories, group, instance)
            {
                Hidden = hidden;
            }

            /// <summary>
            /// The parameter group (e.g. GroupTypeId.IdentityData) the parameter is shown in.
            /// </summary>
            public ForgeTypeId Group;

            public bool Hidden;
        }

        /// <summary>
        /// The names the last CreateSharedParametersNew bound anew, comma separated.
        /// </summary>
        public static string CreatedParameters { get; private set; } = string.Empty;

        /// <summary>
        /// The names the last CreateSharedParametersNew found bound already, comma separated.
        /// </summary>
        public static string ExistingParameters { get; private set; } = string.Empty;

        /// <summary>
        /// Adds the definitions to group groupName of a shared parameter file (made when missing)
        /// and binds each to its categories in its parameter group. A definition already in the
        /// file is taken by name; one already bound is left as it is unless reInsertExisting is
        /// set, which binds it to the new categories. fileName is a file of the tools folder in
        /// application data when inToolsFolder is set, otherwise a path. The user's shared
        /// parameter file is set back afterwards unless keepAsCurrentFile is set. checkOnly only
        /// finds which definitions are bound already. Without an open transaction one is opened.
        /// False when something failed (the changes are then rolled back).
        /// </summary>
        public static bool CreateSharedParametersNew(Document document, string fileName, string groupName, Dictionary<string, Definition> definitions,
            bool deleteFile, bool inToolsFolder, bool keepAsCurrentFile = false, bool reInsertExisting = false, bool checkOnly = false, bool throwOnError = false)
        {
            var created = new List<string>();
            var existing = new List<string>();
            CreatedParameters = string.Empty;
            ExistingParameters = string.Empty;
            if (document == null || string.IsNullOrWhiteSpace(fileName) || definitions == null)
                return false;
            string path = inToolsFolder ? Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), fileName) : Path.GetFullPath(fileName);
            Autodesk.Revit.ApplicationServices.Application application = document.Application;
            string userFile = application.SharedParametersFilename;
            Transaction transaction = null;
            bool result = true;
            try
            {
                if (!File.Exists(path))
                    WriteEmptyFile(path);
                application.SharedParametersFilename = path;
                DefinitionFile definitionFile = application.OpenSharedParameterFile();
                if (definitionFile == null)
                    throw new InvalidOperationException(path + " is not a shared parameter file.");
                DefinitionGroup group = definitionFile.Groups.get_Item(groupName) ?? definitionFile.Groups.Create(groupName);
                if (!checkOnly && !document.IsModifiable)
                {
                    transaction = new Transaction(document, "Create Shared Parameters");
                    transaction.Start();
                }
                foreach (Definition definition in definitions.Values)
                {
                    Autodesk.Revit.DB.Definition external = FindByName(definitionFile, group, definition.Name)
                        ?? group.Definitions.Create(new ExternalDefinitionCreationOptions(definition.Name, definition.DataType) { GUID = definition.Guid, Visible = !definition.Hidden });
                    bool bound = document.ParameterBindings.Contains(external);
                    (bound ? existing : created).Add(definition.Name);
                    if (checkOnly || (bound && !reInsertExisting))
                        continue;
                    ElementBinding binding = definition.Instance
                        ? (ElementBinding)application.Create.NewInstanceBinding(definition.Categories ?? new CategorySet())
                        : application.Create.NewTypeBinding(definition.Categories ?? new CategorySet());
                    bool done = bound
                        ? document.ParameterBindings.ReInsert(external, binding, definition.Group ?? GroupTypeId.Data)
                        : document.ParameterBindings.Insert(external, binding, definition.Group ?? GroupTypeId.Data);
                    result &= done;
                }
                transaction?.Commit();
            }
            catch (Exception)
            {
                if (transaction != null && transaction.HasStarted() && !transaction.HasEnded())
                    transaction.RollBack();
                if (throwOnError)
                    throw;
                result = false;
            }
            finally
            {
                if (!keepAsCurrentFile)
                    application.SharedParametersFilename = userFile;
                if (deleteFile && File.Exists(path))
                    File.Delete(path);
                CreatedParameters = string.Join(", ", created);
                ExistingParameters = string.Join(", ", existing);
            }
            return result;
        }

        private static Autodesk.Revit.DB.Definition FindByName(DefinitionFile file, DefinitionGroup group, string name)
        {
            return group.Definitions.get_Item(name)
                ?? file.Groups.Cast<DefinitionGroup>().Select(g => g.Definitions.get_Item(name)).FirstOrDefault(d => d != null);
        }

        private static void WriteEmptyFile(string path)
        {
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllLines(path, new[]
            {
                "# This is a Revit shared parameter file.",
                "# Do not edit manually.",
                "*META\tVERSION\tMINVERSION",
                "META\t2\t1",
                "*GROUP\tID\tNAME",
                "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE\tHIDEWHENNOVALUE"
            });
        }
    }
}
