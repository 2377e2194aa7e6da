// Stand-in for Revit's Autodesk.Revit.DB.DefinitionGroups: the groups of a shared parameter file.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class DefinitionGroups : IEnumerable
    {
        private readonly DefinitionFile _file;
        private readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();

        internal DefinitionGroups(DefinitionFile file) { _file = file; }

        public int Size => _groups.Count;

        public bool IsEmpty => _groups.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public DefinitionGroup this[string name] => get_Item(name);

        public DefinitionGroup get_Item(string name) => _groups.FirstOrDefault(g => g.Name == name);

        public bool Contains(DefinitionGroup group) => _groups.Contains(group);

        /// <summary>
        /// Adds a group to the file and writes it; a group of that name already there is refused.
        /// </summary>
        public DefinitionGroup Create(string name)
        {
            if (string.IsNullOrEmpty(name) || get_Item(name) != null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The group name is empty or taken.", nameof(name));
            DefinitionGroup group = Add(name);
            _file.Save();
            return group;
        }

        internal DefinitionGroup Add(string name)
        {
            var group = new DefinitionGroup(name) { File = _file };
            _groups.Add(group);
            return group;
        }

        internal IEnumerable<DefinitionGroup> All => _groups;

        public IEnumerator GetEnumerator() => _groups.GetEnumerator();
    }
}
