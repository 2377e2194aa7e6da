/*
 * Builds file and folder paths under the user's roaming and local application data folders, and
 * reads, writes, deletes and copies settings files there. Most path builders get the product and
 * subproduct folder names from AppDomain data through ConfigAppDomain.GetValue, falling back to
 * resource strings, so the values stored by InitAppDomain decide where files land. Several
 * builders create missing folders one path segment at a time and then apply a FileExistsAction to
 * an existing file: leave it, delete it, or pick a free numbered name. The serialization helpers
 * resolve a path this way before handing it to SerializationUtils.Serializer, and the last methods
 * add and remove entries in Revit's library path table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BrinoNo.Utilities;
using BrinoNo.Utilities.Properties;
using Autodesk.Revit.UI;

namespace BrinoNo.Utilities.AppDomainUtils
{
    ///<summary>
    ///	Provides access to the application setting directory which is located at
    /// Environment.SpecialFolder.ApplicationData (path sample:
    /// "C:\Documents and Settings\\Application Data\", Im Windows 7 is "c:\Users\\AppData\Roaming")
    ///	for the current machine.
    ///</summary>
    public class ApplicationData
    {
        /// <summary>
        /// Tells the path builders what to do when the resolved file already exists. Only
        /// GetFileName, GetFileNameInFolder, GetFileNameInToolsFolder and GetFullPath act on all
        /// four values, while GetFileNameInUserLocal acts only on Delete.
        /// </summary>
        public enum FileExistsAction
        {
            ///<summary>
            /// Does nothing if the file already exists.
            ///</summary>
            None = 0,
            ///<summary>
            /// Deletes the file if it already exists.
            ///</summary>
            Delete,
            ///<summary>
            /// Deletes the file if possible and if not add the a file index to the name
            ///</summary>
            DeleteOrAddIndex,
            ///<summary>
            /// Add a file index to the name
            ///</summary>
            AddIndex
        };

        /// <summary>
        /// Maps the flag to Delete or None and defers to the FileExistsAction overload, so true
        /// clears any existing file and false returns the path with the file left alone.
        /// </summary>
        public static string GetFileName(string FileName, bool DeleteIfExist)
        {
            FileExistsAction FEA;
            if (DeleteIfExist)
                FEA = FileExistsAction.Delete;
            else
                FEA = FileExistsAction.None;
            return GetFileName(FileName, FEA);
        }

        /// <summary>
        /// Maps the flag the same way as GetFileName, but the file sits directly in the product
        /// folder, with no subproduct level.
        /// </summary>
        public static string GetFileNameInToolsFolder(string FileName, bool DeleteIfExist)
        {
            FileExistsAction FEA;
            if (DeleteIfExist)
                FEA = FileExistsAction.Delete;
            else
                FEA = FileExistsAction.None;
            return GetFileNameInToolsFolder(FileName, FEA);
        }

        /// <summary>
        /// Resolves &lt;AppData&gt;\product\subproduct without creating anything. A set
        /// ApplicationData_SubProductDOC2_HACK value replaces the ApplicationData_SubProductDOC2
        /// value, and each one falls back to the value before it, ending at the resource string.
        /// For example, with product "P" stored and neither subproduct key set, the result is
        /// &lt;AppData&gt;\P\&lt;resource subproduct&gt;.
        /// </summary>
        public static string GetApplicationDataAndToolFolder()
        {

            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string HardCodedProductName = Resources.ApplicationData_ProductDOC2;
            string HardCodedSubProductName = Resources.ApplicationData_SubProductDOC2;
            string productName = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", HardCodedProductName);
            string SubproductName = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2", HardCodedSubProductName);
            SubproductName = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2_HACK", SubproductName);
            string folderToolDataPath = Path.Combine(productName, SubproductName);
            string returnValue = System.IO.Path.Combine(applicationDataFolder, folderToolDataPath);
            return returnValue;
        }

        /// <summary>
        /// Appends folderName to the folder from GetApplicationDataAndToolFolder and, by default,
        /// has InputOutputUtilities create it when it is missing. Pass false to get the path only.
        /// </summary>
        public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool createIfNotExist = true)
        {
            string basePath = GetApplicationDataAndToolFolder();
            basePath = System.IO.Path.Combine(basePath, folderName);
            if (createIfNotExist && !InputOutputUtilities.DirectoryExists(basePath))
            {
                InputOutputUtilities.CreateDirectory(basePath);
            }
            return basePath;
        }

        /// <summary>
        /// Uses toolName as the second level instead of the configured subproduct, giving
        /// &lt;AppData&gt;\&lt;product&gt;\&lt;toolName&gt;. Unlike the other overloads it creates
        /// the folder only when createIfNotExist is true, which is not the default.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string toolName, bool createIfNotExist = false)
        {

            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string HardCodedProductName = Resources.ApplicationData_ProductDOC2;
            string productName = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", HardCodedProductName);
            string SubproductName = toolName;
            string folderToolDataPath = Path.Combine(productName, SubproductName);
            string returnValue = System.IO.Path.Combine(applicationDataFolder, folderToolDataPath);
            if (createIfNotExist && !InputOutputUtilities.DirectoryExists(returnValue))
            {
                InputOutputUtilities.CreateDirectory(returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Ignores the configured names and joins the two given names under the roaming folder,
        /// creating nothing.
        /// </summary>
        public static string GetApplicationDataAndToolFolder(string t4rName, string toolWithVersionName)
        {
            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string returnValue = System.IO.Path.Combine(applicationDataFolder, t4rName, toolWithVersionName);
            return returnValue;
        }

        /// <summary>
        /// Returns only &lt;AppData&gt;\&lt;product&gt;; the single-argument Path.Combine returns
        /// the product name unchanged.
        /// </summary>
        public static string GetApplicationData()
        {
            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string HardCodedProductName = Resources.ApplicationData_ProductDOC2;
            string productName = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", HardCodedProductName);

            string folderToolDataPath = Path.Combine(productName);

            string returnValue = System.IO.Path.Combine(applicationDataFolder, folderToolDataPath);
            return returnValue;
        }

        /// <summary>
        /// Main resolver behind the settings helpers. It builds the relative path
        /// product\subproduct\FileName, splits off the bare file name so that any folders inside
        /// FileName join the directory part, creates every missing directory level and then applies
        /// the existing-file action.
        /// </summary>
        public static string GetFileName(string FileName, FileExistsAction fileExistsAction)
        {
            // The name is adjusted by StringUtils.PrepareFileName before anything else, so the
            // numbered variants below are derived from the adjusted name.
            FileName = StringUtils.PrepareFileName(FileName);
            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string HardCodedProductName = Resources.ApplicationData_ProductDOC2;
            string HardCodedSubProductName = Resources.ApplicationData_SubProductDOC2;
            string productName = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", HardCodedProductName);
            string SubproductName = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2", HardCodedSubProductName);
            // In CLT or documentation mode the subproduct comes from the StaticFolder key. That
            // key falls back to the resource string, not to the value read just before.
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                SubproductName = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2StaticFolder", HardCodedSubProductName);
            }
            // A set ApplicationData_SubProductDOC2_HACK value overrides every earlier choice,
            // including the static-folder one.
            SubproductName = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2_HACK", SubproductName);

            string folderToolDataPath = Path.Combine(productName, SubproductName);

            string filePath = Path.Combine(folderToolDataPath, FileName);

            // With product "P", subproduct "S" and FileName "sub\a.xml", fileSettingName is
            // "a.xml" and folderToolDataPath becomes "P\S\sub".
            string fileSettingName = Path.GetFileName(filePath);
            folderToolDataPath = Path.GetDirectoryName(filePath);

            string fullFolderToolDataPath = Path.Combine(applicationDataFolder, folderToolDataPath);
            if (!Directory.Exists(fullFolderToolDataPath))
            {
                // The relative path is split on backslashes only, and each level is created in
                // turn, starting from the roaming folder.
                string[] folderItems = folderToolDataPath.Split('\\');
                string direcotryCurrent = applicationDataFolder;
                for (int i = 0; i <= (folderItems.Length - 1); i++)
                {
                    direcotryCurrent = Path.Combine(direcotryCurrent, folderItems[i]);
                    if (!Directory.Exists(direcotryCurrent))
                        Directory.CreateDirectory(direcotryCurrent);
                }
            }

            // The directory exists by this point, so the action below concerns only the file
            // itself.
            string fullFileName = fullFolderToolDataPath + "\\" + fileSettingName;
            if (File.Exists(fullFileName))
            {
                // Delete goes through InputOutputUtilities. DeleteOrAddIndex calls File.Delete
                // directly so that a failure can be caught and turned into a numbered name.
                if (fileExistsAction == FileExistsAction.Delete)
                    InputOutputUtilities.DeleteFile(fullFileName);
                else if (fileExistsAction == FileExistsAction.DeleteOrAddIndex)
                {
                    try
                    {
                        // File.Delete throws when the file is in use or access is denied, and that
                        // exception is the signal to switch to a numbered name.
                        File.Delete(fullFileName);
                    }

                    catch (Exception)
                    {
                        // Tries numbered names until one is free. For "a.xml" that cannot be
                        // deleted it tests "a1.xml", then "a2.xml" and so on, and returns the
                        // first name that does not exist.
                        int i = 1;
                        do
                        {
                            string Index = i.ToString();
                            string IndexedFileName = Path.GetFileNameWithoutExtension(FileName) + Index + Path.GetExtension(FileName);
                            fullFileName = Path.Combine(fullFolderToolDataPath, IndexedFileName);
                            i = (i + 1);
                        } while (File.Exists(fullFileName));
                    }

                }
                else if (fileExistsAction == FileExistsAction.AddIndex)
                {
                    // Keeps the existing file and returns the first free numbered name, starting
                    // at 1: "a.xml" becomes "a1.xml" unless that file exists too. The base name
                    // and extension come from FileName, and the folder comes from the resolved
                    // directory.
                    int i = 1;
                    do
                    {
                        string Index = i.ToString();
                        string IndexedFileName = Path.GetFileNameWithoutExtension(FileName) + Index + Path.GetExtension(FileName);
                        fullFileName = Path.Combine(fullFolderToolDataPath, IndexedFileName);
                        i = (i + 1);
                    } while (File.Exists(fullFileName));
                }
            }

            // With None, or after a successful delete, this is the unnumbered path; a numbered
            // path names a file that does not exist yet.
            return fullFileName;
        }

        /// <summary>
        /// Main Function to return full file name in user local
        /// </summary>
        /// <param name="Folder">Folder from 'Local' folder on down</param>
        /// <param name="FileName">Name of File or VirtualType to return</param>
        /// <param name="fileExistsAction">Action if it file already exists</param>
        /// <returns></returns>
        public static string GetFileNameInUserLocal(string Folder, string FileName, FileExistsAction fileExistsAction)
        {
            // Uses the local, non-roaming folder. Folder is relative to it and may hold several
            // backslash-separated levels, each created in turn when the full directory is missing.
            string baseDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

            string directoryFullPath = Path.Combine(baseDir, Folder);
            if (!Directory.Exists(directoryFullPath))
            {
                string[] folderItems = Folder.Split('\\');
                string direcotrySpecialFolder = baseDir;
                for (int i = 0; i <= (folderItems.Length - 1); i++)
                {
                    // Each level is appended to the base folder with a backslash, so the levels
                    // are built up from the top down.
                    direcotrySpecialFolder += ("\\" + folderItems[i]);
                    if (!Directory.Exists(direcotrySpecialFolder))
                        Directory.CreateDirectory(direcotrySpecialFolder);
                }
            }
            // Only Delete is acted on here; with any other action the unnumbered path is returned
            // even when the file exists.
            string fullFileName = Path.Combine(directoryFullPath, FileName);
            if ((File.Exists(fullFileName) && fileExistsAction == FileExistsAction.Delete))
                InputOutputUtilities.DeleteFile(fullFileName);
            return fullFileName;
        }

        /// <summary>
        /// Main Function to return full file name in varius folder
        /// </summary>
        /// <param name="FileName">Name of File or VirtualType to return</param>
        /// <param name="Folder">Folder full name</param>
        /// <param name="fileExistsAction">Action if it file already exists</param>
        /// <returns></returns>
        public static string GetFileNameInFolder(string FileName, string Folder, FileExistsAction fileExistsAction)
        {
            // Folder is taken as a full path, and Directory.CreateDirectory creates every missing
            // parent in one call.
            string directoryFullPath = Folder;
            if (!Directory.Exists(directoryFullPath))
            {
                Directory.CreateDirectory(directoryFullPath);
            }
            // Existing-file handling matches GetFileName: delete; delete or fall back to a
            // numbered name; or go straight to the first free numbered name.
            string fullFileName = directoryFullPath + "\\" + FileName;
            if (File.Exists(fullFileName))
            {
                if (fileExistsAction == FileExistsAction.Delete)
                    InputOutputUtilities.DeleteFile(fullFileName);
                else if (fileExistsAction == FileExistsAction.DeleteOrAddIndex)
                {
                    try
                    {
                        // A failed delete here, such as on a file in use, leads to the
                        // numbered-name search in the same folder.
                        File.Delete(fullFileName);
                    }

                    catch (Exception)
                    {
                        int i = 1;
                        do
                        {
                            string Index = i.ToString();
                            string IndexedFileName = Path.GetFileNameWithoutExtension(FileName) + Index + Path.GetExtension(FileName);
                            fullFileName = Path.Combine(directoryFullPath, IndexedFileName);
                            i = (i + 1);
                        } while (File.Exists(fullFileName));
                    }

                }
                else if (fileExistsAction == FileExistsAction.AddIndex)
                {
                    int i = 1;
                    do
                    {
                        string Index = i.ToString();
                        string IndexedFileName = Path.GetFileNameWithoutExtension(FileName) + Index + Path.GetExtension(FileName);
                        fullFileName = Path.Combine(directoryFullPath, IndexedFileName);
                        i = (i + 1);
                    } while (File.Exists(fullFileName));
                }
            }
            return fullFileName;
        }

        /// <summary>
        /// Returns the dname of the Tools 4 revit folder
        /// </summary>
        /// <returns></returns>
        public static string GetToolNameFolderName()
        {
            // Reads the same product key and fallback as the path builders, so it names the top
            // folder they use under the roaming folder.
            string HardCodedProductName = Resources.ApplicationData_ProductDOC2;
            string productName = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", HardCodedProductName);
            return productName;
        }

        /// <summary>
        /// Returns the path of the given folder inside the given folder and creates it if it does not exist
        /// </summary>
        /// <param name="FolderName"></param>
        /// <param name="Folder"></param>
        /// <param name="fileExistsAction"></param>
        /// <returns></returns>
        public static string GetFolderNameInFolder(string FolderName, string Folder, FileExistsAction fileExistsAction)
        {
            // Returns Folder\FolderName after creating each missing level of FolderName, which may
            // contain backslashes, beneath Folder.
            string directoryFullPath = Path.Combine(Folder, FolderName);
            if (!Directory.Exists(directoryFullPath))
            {
                string[] folderItems = FolderName.Split('\\');
                string direcotrySpecialFolder = Folder;
                for (int i = 0; i <= (folderItems.Length - 1); i++)
                {
                    direcotrySpecialFolder += ("\\" + folderItems[i]);
                    if (!Directory.Exists(direcotrySpecialFolder))
                        Directory.CreateDirectory(direcotrySpecialFolder);
                }
            }
            return directoryFullPath;
        }

        /// <summary>
        /// Returns the full file name in the product folder of the application data folder
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="fileExistsAction"></param>
        /// <returns></returns>
        public static string GetFileNameInToolsFolder(string FileName, FileExistsAction fileExistsAction)
        {
            // Uses the product name as the only folder level, so files land in
            // <AppData>\<product>, with no subproduct level and no switching for CLT or
            // documentation mode.
            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string HardCodedProductName = Resources.ApplicationData_ProductDOC2;
            string productName = ConfigAppDomain.GetValue("ApplicationData_ProductDOC2", HardCodedProductName);
            string SubproductName = productName;
            string folderToolDataPath = Path.Combine(applicationDataFolder, SubproductName);
            if (!Directory.Exists(folderToolDataPath))
            {
                // The product name can itself hold several backslash-separated levels, and each
                // one is created in turn.
                string[] folderItems = SubproductName.Split('\\');
                string direcotryCurrent = applicationDataFolder;
                for (int i = 0; i <= (folderItems.Length - 1); i++)
                {
                    direcotryCurrent = Path.Combine(direcotryCurrent, folderItems[i]);
                    if (!Directory.Exists(direcotryCurrent))
                        Directory.CreateDirectory(direcotryCurrent);
                }
            }
            // Unlike GetFileName, FileName is not passed through StringUtils.PrepareFileName and
            // is appended as given.
            string fullFileName = folderToolDataPath + "\\" + FileName;
            if (File.Exists(fullFileName))
            {
                if (fileExistsAction == FileExistsAction.Delete)
                    InputOutputUtilities.DeleteFile(fullFileName);
                else if (fileExistsAction == FileExistsAction.DeleteOrAddIndex)
                {
                    try
                    {
                        // If this delete throws, the search for a free numbered name runs in the
                        // product folder.
                        File.Delete(fullFileName);
                    }

                    catch (Exception)
                    {
                        int i = 1;
                        do
                        {
                            string Index = i.ToString();
                            string IndexedFileName = Path.GetFileNameWithoutExtension(FileName) + Index + Path.GetExtension(FileName);
                            fullFileName = Path.Combine(folderToolDataPath, IndexedFileName);
                            i = (i + 1);
                        } while (File.Exists(fullFileName));
                    }

                }
                else if (fileExistsAction == FileExistsAction.AddIndex)
                {
                    int i = 1;
                    do
                    {
                        string Index = i.ToString();
                        string IndexedFileName = Path.GetFileNameWithoutExtension(FileName) + Index + Path.GetExtension(FileName);
                        fullFileName = Path.Combine(folderToolDataPath, IndexedFileName);
                        i = (i + 1);
                    } while (File.Exists(fullFileName));
                }
            }

            return fullFileName;
        }

        public static void SerializeXml(object oSerializationObject, string sFileName)
        {
            // Passing true makes GetFileName request deletion of any existing file and create the
            // folders before the serializer writes.
            string FullFileName = GetFileName(sFileName, true);
            SerializationUtils.Serializer.SerializeXml(oSerializationObject, FullFileName);
        }

        public static void SerializeXml(object oSerializationObject, string sFileName, string productFolder, string subProductFolder)
        {
            // Builds the folder from the given product and subproduct names, ignoring the
            // configured ones, and creates each missing level before writing.
            string folderToolDataPath = Path.Combine(productFolder, subProductFolder);
            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string fullFolderToolDataPath = Path.Combine(applicationDataFolder, folderToolDataPath);
            if (!Directory.Exists(fullFolderToolDataPath))
            {
                string[] folderItems = folderToolDataPath.Split('\\');
                string direcotrySpecialFolder = applicationDataFolder;
                for (int i = 0; i <= (folderItems.Length - 1); i++)
                {
                    direcotrySpecialFolder += ("\\" + folderItems[i]);
                    if (!Directory.Exists(direcotrySpecialFolder))
                        Directory.CreateDirectory(direcotrySpecialFolder);
                }
            }
            // Delete requests removal of any earlier file at this path before the new content is
            // written.
            string FullFileName = GetFullPath(fullFolderToolDataPath, sFileName, FileExistsAction.Delete);
            SerializationUtils.Serializer.SerializeXml(oSerializationObject, FullFileName);
        }

        public static void DeleteFile(string sFileName)
        {
            // GetFileName with true already asks InputOutputUtilities to delete the file, and the
            // call below asks again on the same path.
            string FullFileName = GetFileName(sFileName, true);
            InputOutputUtilities.DeleteFile(FullFileName);
        }

        public static object DeserializeXml(Type oSerializationClass, string sFileName)
        {
            // GetFileName with false leaves an existing file alone but still creates the folders,
            // so a read can create empty directories. A missing file gives null.
            string FullFileName = GetFileName(sFileName, false);
            if (File.Exists(FullFileName))
                return SerializationUtils.Serializer.DeserializeXml(oSerializationClass, FullFileName, false);
            else
                return null;
        }

        public static object DeserializeXml(Type oSerializationClass, string sFileName, string productFolder, string subProductFolder)
        {
            // Unlike the configuration-based overload, this overload creates no folders; a missing
            // file gives null.
            string folderToolDataPath = Path.Combine(productFolder, subProductFolder);
            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string fullFolderToolDataPath = Path.Combine(applicationDataFolder, folderToolDataPath);
            string FullFileName = GetFullPath(fullFolderToolDataPath, sFileName, FileExistsAction.None);
            if (File.Exists(FullFileName))
                return SerializationUtils.Serializer.DeserializeXml(oSerializationClass, FullFileName, false);
            else
                return null;
        }

        /// <summary>
        /// Returns the path in &lt;AppData&gt;\productFolder\subProductFolder without creating
        /// folders or touching the file.
        /// </summary>
        public static string GetFilePath(string sFileName, string productFolder, string subProductFolder)
        {
            string folderToolDataPath = Path.Combine(productFolder, subProductFolder);
            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string fullFolderToolDataPath = Path.Combine(applicationDataFolder, folderToolDataPath);
            string FullFileName = GetFullPath(fullFolderToolDataPath, sFileName, FileExistsAction.None);
            return FullFileName;
        }

        /// <summary>
        /// Joins folder and FileName with a backslash and applies the existing-file action. It
        /// creates no folder, so a numbered name is searched for only when the folder already holds
        /// the file.
        /// </summary>
        public static string GetFullPath(string folder, string FileName, FileExistsAction fileExistsAction)
        {
            string fullFileName = folder + "\\" + FileName;
            if (File.Exists(fullFileName))
            {
                if (fileExistsAction == FileExistsAction.Delete)
                    InputOutputUtilities.DeleteFile(fullFileName);
                else if (fileExistsAction == FileExistsAction.DeleteOrAddIndex)
                {
                    try
                    {
                        // A delete that throws falls through to the numbered search, so the caller
                        // gets a different, free path instead of an error.
                        File.Delete(fullFileName);
                    }

                    catch (Exception)
                    {
                        int i = 1;
                        do
                        {
                            string Index = i.ToString();
                            string IndexedFileName = Path.GetFileNameWithoutExtension(FileName) + Index + Path.GetExtension(FileName);
                            fullFileName = Path.Combine(folder, IndexedFileName);
                            i = (i + 1);
                        } while (File.Exists(fullFileName));
                    }

                }
                else if (fileExistsAction == FileExistsAction.AddIndex)
                {
                    int i = 1;
                    do
                    {
                        string Index = i.ToString();
                        string IndexedFileName = Path.GetFileNameWithoutExtension(FileName) + Index + Path.GetExtension(FileName);
                        fullFileName = Path.Combine(folder, IndexedFileName);
                        i = (i + 1);
                    } while (File.Exists(fullFileName));
                }
            }
            return fullFileName;
        }

        public static bool CheckWritePermissionsInApplicationDataFolder()
        {
            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // Uses the resource names directly, not the values overridden in AppDomain data, so
            // the folder tested can differ from the one GetFileName writes to.
            string folderToolDataPath = System.IO.Path.Combine(Resources.ApplicationData_ProductDOC2, Resources.ApplicationData_SubProductDOC2);
            string fullPath = System.IO.Path.Combine(applicationDataFolder, folderToolDataPath);
            string path = fullPath + "\\test_Permissions.txt";
            // When the tool folder exists, a test file is written and deleted there; otherwise the
            // roaming folder itself is tested.
            if (Directory.Exists(fullPath))
            {
                try
                {
                    // FileMode.Create overwrites a leftover test file. A failure while writing or
                    // while deleting the file counts as missing permission.
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                        using (TextWriter tw = new StreamWriter(fs))
                        tw.WriteLine("some text");
                    File.Delete(path);
                }

                catch (UnauthorizedAccessException)
                {
                    return false;
                }

                catch (Exception)
                {
                    return false;
                }

            }
            else
            {
                // With no tool folder yet, the test falls back to the roaming folder, where that
                // folder would later be created.
                path = applicationDataFolder + "\\test_Permissions.txt";
                try
                {
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                        using (TextWriter tw = new StreamWriter(fs))
                        tw.WriteLine("sometext");
                    File.Delete(path);
                }

                catch (UnauthorizedAccessException)
                {
                    return false;
                }

                catch (Exception)
                {
                    return false;
                }

            }

            return true;
        }

        public static bool CheckWritePermissionsInApplicationDataFolder(string folder)
        {
            // Writes and deletes a test file in folder. When folder does not exist, nothing is
            // tested and the method returns true.
            string path = folder + "\\test_Permissions.txt";
            if (Directory.Exists(folder))
            {
                try
                {
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                        using (TextWriter tw = new StreamWriter(fs))
                        tw.WriteLine("some text");
                    File.Delete(path);
                }

                catch (UnauthorizedAccessException)
                {
                    return false;
                }

                catch (Exception)
                {
                    return false;
                }

            }

            return true;
        }

        public static object DeserializeXml(Type oSerializationClass, string sFileName, bool catchExceptions)
        {
            // Any exception, whether while resolving the path or while deserializing, gives null,
            // the same result as a missing file.
            try
            {
                string FullFileName = GetFileName(sFileName, false);
                if (File.Exists(FullFileName))
                    return SerializationUtils.Serializer.DeserializeXml(oSerializationClass, FullFileName, false);
                else
                    return null;
            }

            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Deserialize with a file path
        /// </summary>
        /// <param name="oSerializationClass"></param>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public static object DeserializeXmlFromPath(Type oSerializationClass, string fullPath, bool useCanDeserializeToCheck = false)
        {
            // Reads straight from fullPath with no folder resolution and passes
            // useCanDeserializeToCheck through to the serializer. A missing file gives null.
            if (File.Exists(fullPath))
                return SerializationUtils.Serializer.DeserializeXml(oSerializationClass, fullPath, false, useCanDeserializeToCheck);
            else
                return null;
        }

        public static string GetFilePath(string sFileName)
        {
            // Returns the same path DeserializeXml reads; GetFileName with false still creates the
            // folders.
            string FullFileName = GetFileName(sFileName, false);
            return FullFileName;
        }

        public static void RenameFile(string pathOld, string pathNew)
        {
            // Both names resolve inside the configured tool folder. Passing true for the new name
            // requests deletion of any file there, because File.Copy without the overwrite flag
            // throws when the target exists. The old file is removed only after the copy succeeds,
            // and every exception is swallowed, so callers cannot tell whether the move happened.
            try
            {
                string oldFolder = GetFileName(pathOld, false);
                string newFolder = GetFileName(pathNew, true);
                System.IO.File.Copy(oldFolder, newFolder);
                System.IO.File.Delete(oldFolder);
            }

            catch (Exception)
            {
            }

        }

        public static void SerializeXmlWithPath(object oSerializationObject, string fullPath)
        {

            // No folder resolution is done: fullPath goes to the serializer unchanged.
            SerializationUtils.Serializer.SerializeXml(oSerializationObject, fullPath);
        }

        public static string GetFolderPath(string productFolder, string subProductFolder)
        {
            // Builds the path only; nothing is created.
            string folderToolDataPath = Path.Combine(productFolder, subProductFolder);

            string applicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string fullFolderToolDataPath = Path.Combine(applicationDataFolder, folderToolDataPath);

            return fullFolderToolDataPath;
        }

        public static void DeleteFileByFullPath(string fullPath)
        {
            {
                // Failures such as a file in use are ignored, so the file may still exist
                // afterwards.
                try
                {
                    System.IO.File.Delete(fullPath);
                }

                catch (Exception)
                {
                    //ignore
                }

            }
        }

        public static string CopyFile2IsolatedStorage(string sourceFullFileName, string destinationFileName)
        {
            // The destination is resolved in the configured tool folder, with any existing file
            // there marked for deletion first. The method returns that full path on success and an
            // empty string when the copy throws.
            destinationFileName = GetFileName(destinationFileName, true);
            string str;
            try
            {
                System.IO.File.Copy(sourceFullFileName, destinationFileName);
                str = destinationFileName;
            }

            catch
            {
                str = string.Empty;
            }

            return str;
        }

        public static void SetLibraryPaths(UIControlledApplication application, string displayName, string libraryPath)
        {
            // The plain, "T4B " and "T4R " entries for the name are removed first. When that
            // removal takes effect, the table read next lacks the key and the loop falls through
            // to the add.
            RemoveFromLibraryPath(application, displayName);
            IDictionary<string, string> libraryPaths = application.ControlledApplication.GetLibraryPaths();
            // Entries are stored under the "T4B " prefix, which RemoveFromLibraryPath also looks
            // for.
            displayName = "T4B " + displayName;
            // When the prefixed key already exists, its entry is replaced only if the path
            // differs. Returning right after the change stops the loop from going on over the
            // dictionary it just modified.
            foreach (var key in libraryPaths)
                if ((key.Key.Equals(displayName)))
                {
                    if ((!key.Value.Equals(libraryPath)))
                    {
                        libraryPaths.Remove(key);
                        libraryPaths.Add(displayName, libraryPath);
                        application.ControlledApplication.SetLibraryPaths(libraryPaths);
                    }
                    return;
                }

            // With no match, the entry is added and the whole table is written back through
            // SetLibraryPaths.
            libraryPaths.Add(displayName, libraryPath);
            application.ControlledApplication.SetLibraryPaths(libraryPaths);
        }

        public static void RemoveLibraryPath(UIControlledApplication application, string displayName, string libraryPath)
        {
        }

        public static void RemoveFromLibraryPath(UIControlledApplication application, string displayName)
        {
            try
            {
                // Removes the entry under the bare display name and under its "T4B " and "T4R "
                // forms, and writes the table back only when at least one of them was present. Any
                // failure reading or writing the table is swallowed.
                IDictionary<string, string> libraryPaths = application.ControlledApplication.GetLibraryPaths();
                string displayNameCached = "T4B " + displayName;
                bool changed = false;
                if (libraryPaths.ContainsKey(displayName))
                {
                    libraryPaths.Remove(displayName);
                    changed = true;
                }
                if (libraryPaths.ContainsKey(displayNameCached))
                {
                    libraryPaths.Remove(displayNameCached);
                    changed = true;
                }
                displayNameCached = "T4R " + displayName;
                if (libraryPaths.ContainsKey(displayNameCached))
                {
                    libraryPaths.Remove(displayNameCached);
                    changed = true;
                }
                if (changed)
                {
                    application.ControlledApplication.SetLibraryPaths(libraryPaths);
                }
            }
            catch
            {
            }
        }
    }
}
