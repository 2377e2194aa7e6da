/*
 * Tests the folder-backed store of named configuration sets. XmlDirectoryRepository writes one XML
 * file per set name. CurrentRepositoryProvider keeps the selected set's GUID and name as a file in
 * that same folder. AvailableConfigsProvider lists the sets it can read back from the folder.
 * xUnit builds a new instance for each test, so each test gets an empty folder of its own and
 * deletes it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using BrinoNo.Repository.Common;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Data.Factory.Implemantations;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.Repository.Repositories.Implementations;
using Xunit;

namespace BrinoNo.Tests
{
    /// <summary>
    /// The item that all three repositories carry. Selection and listing go by GUID and
    /// ConfigurationName, and Value shows whether a later write was read back.
    /// </summary>
    public class CommonControlsTestSet : IXmlConfiguration
    {
        public string GUID { get; set; }
        public string ConfigurationName { get; set; }
        public bool IsPedefinedConfig { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// The folder of named configuration sets behind RepositoryManager, wired as
    /// RepositoryManagerFactory wires it. (RepositoryManager itself holds a WPF Window and cannot
    /// be loaded under Mono.)
    /// </summary>
    public class CommonControlsTests : IDisposable
    {
        /// <summary>
        /// GetCurrentRepository takes this factory; the tests expect its "default-guid" set
        /// whenever no selected set can be found.
        /// </summary>
        private class DefaultSet : IFactory<CommonControlsTestSet>
        {
            public CommonControlsTestSet Construct() =>
                new CommonControlsTestSet { GUID = "default-guid", ConfigurationName = "Default Configuration" };
        }

        /// <summary>
        /// The "N" format gives the GUID as 32 hex digits with no hyphens, so each test's folder
        /// name is unique and path-safe.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommonControlsTests", Guid.NewGuid().ToString("N"));
        private readonly XmlDirectoryRepository<CommonControlsTestSet> _directory;
        private readonly CurrentRepositoryProvider<CommonControlsTestSet> _current;
        private readonly AvailableConfigsProvider<CommonControlsTestSet> _available;

        public CommonControlsTests()
        {
            _directory = new XmlDirectoryRepository<CommonControlsTestSet>(_folder, new XmlFullReaderFactory<CommonControlsTestSet>());
            // The selection is built on _directory, so it is written into the same folder as the
            // sets; the file list checked later expects it there as CurrentRepository.xml.
            _current = new CurrentRepositoryProvider<CommonControlsTestSet>(_directory, new XmlRepositoryFullReaderFactory<CurrentRepository>());
            // This reads the folder that _directory writes to, so sets saved through Add appear in
            // its listing.
            _available = new AvailableConfigsProvider<CommonControlsTestSet>(_folder, new XmlRepositoryFullReaderFactory<CommonControlsTestSet>(), true);
        }

        public void Dispose()
        {
            // The delete is recursive because the folder holds both the set files and the
            // selection file.
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Provide is asynchronous, and .Result blocks until the listing has been read.
        /// </summary>
        private List<DeserializedObjectFromFile<CommonControlsTestSet>> Available() => _available.Provide().Result;

        /// <summary>
        /// The set is saved under its name. The second test shows that a name with a slash, or one
        /// that is only blank, throws ArgumentException and writes nothing.
        /// </summary>
        private void Add(string guid, string name, int value) =>
            _directory.Save(name, new CommonControlsTestSet { GUID = guid, ConfigurationName = name, Value = value });

        [Fact]
        public void AddSelectAndDeleteANamedSet()
        {
            Assert.Empty(Available());
            // The folder is expected to exist even though nothing has been saved yet, which means
            // building or listing the repositories creates it.
            Assert.True(Directory.Exists(_folder));
            Assert.Equal("default-guid", _current.GetCurrentRepository(new DefaultSet()).GUID);

            Add("a-guid", "Alpha", 1);
            Add("b-guid", "Beta", 2);
            var sets = Available();
            // The listing is expected in name order, and the selection file is not listed as a
            // set.
            Assert.Equal(new[] { "Alpha", "Beta" }, sets.Select(x => x.Item.ConfigurationName));

            var beta = sets[1];
            beta.Item.Value = 5;
            // Each listed set carries its own file repository, so the change to Value is written
            // back to Beta's file.
            beta.FileRep.Save(beta.Item);
            _current.Set(beta.Item.GUID, beta.Item.ConfigurationName);
            var selected = _current.GetCurrentRepository(new DefaultSet());
            Assert.Equal("Beta", selected.ConfigurationName);
            Assert.Equal(5, selected.Value);
            // Selecting a set and saving it again adds nothing to the listing.
            Assert.Equal(new[] { "Alpha", "Beta" }, Available().Select(x => x.Item.ConfigurationName));

            // Deleting the selected set's file leaves the selection pointing at nothing. With a
            // factory the default comes back; without one the result is null.
            beta.FileRep.Delete();
            Assert.Equal(new[] { "Alpha" }, Available().Select(x => x.Item.ConfigurationName));
            Assert.Equal("default-guid", _current.GetCurrentRepository(new DefaultSet()).GUID);
            Assert.Null(_current.GetCurrentRepository());
        }

        [Fact]
        public void SelectionFindsARewrittenSetByNameAndBadSetsAreLeftOut()
        {
            Add("a-guid", "Alpha", 1);
            _current.Set("a-guid", "Alpha");
            // Alpha is rewritten under a new GUID. The selection still resolves it by name and
            // reads the new Value, 2.
            Add("new-guid", "Alpha", 2);
            Assert.Equal(2, _current.GetCurrentRepository(new DefaultSet()).Value);

            // The truncated XML cannot be parsed; the listing below is expected to leave it out
            // rather than throw.
            File.WriteAllText(Path.Combine(_folder, "Broken.xml"), "<CommonControlsTestSet><GUID>");
            Add(null, "NoGuid", 3);
            var sets = Available();
            Assert.Equal(new[] { "Alpha", "NoGuid" }, sets.Select(x => x.Item.ConfigurationName));
            var shown = new GenericEmptyConfigsChecker<CommonControlsTestSet>().Provide(sets);
            // A set with a null GUID is listed, but the empty-configs checker drops it from what
            // is shown.
            Assert.Equal(new[] { "Alpha" }, shown.Select(x => x.Item.ConfigurationName));

            Assert.Throws<ArgumentException>(() => Add("x-guid", "A/B", 4));
            Assert.Throws<ArgumentException>(() => Add("x-guid", " ", 4));
            // Ordinal ordering keeps the expected order independent of culture. The absence of A/B
            // or blank-named files confirms that the rejected saves wrote nothing.
            Assert.Equal(new[] { "Alpha.xml", "Broken.xml", "CurrentRepository.xml", "NoGuid.xml" },
                Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal));
            // Reading a file that does not exist is expected to throw some IOException subtype,
            // not to return an empty set.
            Assert.ThrowsAny<IOException>(() => new XmlFullReaderFactory<CommonControlsTestSet>().Construct(Path.Combine(_folder, "Missing.xml")));
        }
    }
}
