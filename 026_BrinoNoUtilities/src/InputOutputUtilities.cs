/*
 * Wraps file and folder operations so that a blank or missing path gives false, no action or
 * DateTime.MinValue instead of an exception.
 */
using System;
using System.IO;

namespace BrinoNo.Utilities
{
    public static class InputOutputUtilities
    {
        public const int MaxPathLength = 260;

        public static bool FileExists(string path)
        {
            return !string.IsNullOrWhiteSpace(path) && File.Exists(path);
        }

        public static bool DirectoryExists(string path)
        {
            return !string.IsNullOrWhiteSpace(path) && Directory.Exists(path);
        }

        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        public static void DeleteFile(string path)
        {
            if (FileExists(path))
                File.Delete(path);
        }

        public static void DeleteDirectory(string path)
        {
            if (DirectoryExists(path))
                Directory.Delete(path, true);
        }

        public static void RenameDirectory(string path, string newPath)
        {
            MoveDirectory(path, newPath);
        }

        /// <summary>
        /// Moves the folder, merging it into one already at the new path; false when there is no
        /// folder to move.
        /// </summary>
        public static bool MoveDirectory(string path, string newPath)
        {
            if (!DirectoryExists(path))
                return false;
            if (DirectoryExists(newPath))
            {
                // When the target folder exists, the source's files are copied over it with
                // overwrite on, and then the source folder is deleted, which merges the two.
                CopyDirectoryAndSubDirectories(path, newPath, true, "*.*");
                Directory.Delete(path, true);
            }
            else
            {
                // Directory.Move can be used only when nothing exists at the new path.
                Directory.Move(path, newPath);
            }
            return true;
        }

        public static void CopyDirectoryAndSubDirectories(string sourcePath, string destinationPath, bool overwrite, string searchPattern)
        {
            CreateDirectory(destinationPath);
            // Each path under the source is mapped to the destination by replacing the source path
            // text, so the folder tree is rebuilt before any file is copied.
            foreach (string directory in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
                CreateDirectory(directory.Replace(sourcePath, destinationPath));
            foreach (string file in Directory.GetFiles(sourcePath, searchPattern, SearchOption.AllDirectories))
            {
                string destinationFile = file.Replace(sourcePath, destinationPath);
                // With overwrite off, files already at the destination are kept and skipped.
                if (overwrite || !File.Exists(destinationFile))
                    File.Copy(file, destinationFile, overwrite);
            }
        }

        public static DateTime GetLastWriteTime(string path)
        {
            return FileExists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue;
        }

        public static bool CheckFilePathLength(string path, bool throwException = false)
        {
            // Only paths strictly shorter than 260 characters pass; a null path fails.
            if (path != null && path.Length < MaxPathLength)
                return true;
            if (throwException)
                throw new PathTooLongException(path);
            return false;
        }

        public static bool CheckWritePermissionsInApplicationDataFolder(string folder)
        {
            try
            {
                CreateDirectory(folder);
                // A GUID file name keeps the probe file from clashing with an existing file.
                string path = Path.Combine(folder, Guid.NewGuid().ToString() + ".tmp");
                File.WriteAllText(path, string.Empty);
                File.Delete(path);
                return true;
            }
            catch (Exception)
            {
                // Any failure to create the folder or to write or delete the probe file counts as
                // having no write permission.
                return false;
            }
        }
    }
}
