/*
 * Holds an item of type T together with file metadata, which is captured only when the given path
 * names an existing file at construction time.
 */
using BrinoNo.Repository.Repositories.Interfaces;

using System;
using System.IO;

namespace BrinoNo.Repository.Common

{
    public class DeserializedObjectFromFile <T>

    {
        private string path;
        private T item;
        private FileInfo fileInformation;

        public T Item { get => item; set => item = value; }

        public FileInfo FileInformation { get => fileInformation; set => fileInformation = value; }
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public IRepository<T> FileRep { get; set; }

        public DeserializedObjectFromFile(T item, string fullPath)
        {
            this.item = item;
            this.path = fullPath;
            // FileInformation remains null for a blank path or a missing file, or when the
            // FileInfo constructor throws, since the exception is discarded.
            if (!String.IsNullOrWhiteSpace(fullPath))
            {
                if (File.Exists(fullPath))
                {
                    try
                    {
                        this.fileInformation = new FileInfo(fullPath);
                    }
                    catch
                    {

                    }

                }
            }

        }


    }




}
