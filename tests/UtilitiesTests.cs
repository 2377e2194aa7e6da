/*
 * Points ConfigAppDomain at a unique product folder under roaming application data, round-trips an
 * object through ApplicationData's XML helpers, checks where the file lands and how existing and
 * missing files are named or read, then clears the setting and deletes the folder.
 */
using System;
using System.IO;
using BrinoNo.Utilities.AppDomainUtils;
using Xunit;

namespace BrinoNo.Tests
{
    public class StoredSettings
    {
        public string Name { get; set; }
        public int Count { get; set; }
    }

    public class UtilitiesTests
    {
        [Fact]
        public void SettingsFileLandsInProductFolderAndReadsBack()
        {
            // A fresh GUID suffix keeps each run from reusing an existing folder.
            string product = "BrinoNoTests" + Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product, "Common");
            ConfigAppDomain.SetValue("ApplicationData_ProductDOC2", product);
            ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2", "Common");
            ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2_HACK", null);
            try
            {
                ApplicationData.SerializeXml(new StoredSettings { Name = "walls", Count = 3 }, "settings.xml");

                Assert.True(File.Exists(Path.Combine(folder, "settings.xml")));
                var back = (StoredSettings)ApplicationData.DeserializeXml(typeof(StoredSettings), "settings.xml");
                Assert.Equal("walls", back.Name);
                Assert.Equal(3, back.Count);
                // Because settings.xml now exists, AddIndex is expected to give settings1.xml in
                // the same folder.
                Assert.Equal(Path.Combine(folder, "settings1.xml"), ApplicationData.GetFileName("settings.xml", ApplicationData.FileExistsAction.AddIndex));
                // A file never written is expected to read back as null rather than throw.
                Assert.Null(ApplicationData.DeserializeXml(typeof(StoredSettings), "missing.xml"));
            }
            finally
            {
                ConfigAppDomain.SetValue("ApplicationData_ProductDOC2", null);
                // Deleting the product directory, the parent of Common, also removes the written
                // file.
                Directory.Delete(Path.GetDirectoryName(folder), true);
            }
        }
    }
}
