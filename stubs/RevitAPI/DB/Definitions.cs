// Stand-in for Revit's Autodesk.Revit.DB.Definitions: the parameter definitions of a group of a shared parameter file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Definitions : IEnumerable
    {
        private readonly DefinitionGroup _group;
        private readonly List<ExternalDefinition> _definitions = new List<ExternalDefinition>();

        internal Definitions(DefinitionGroup group) { _group = group; }

        public int Size => _definitions.Count;

        public bool IsEmpty => _definitions.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Definition this[string name] => get_Item(name);

        public Definition get_Item(string name) => _definitions.FirstOrDefault(d => d.Name == name);

        public bool Contains(Definition definition) => definition is ExternalDefinition e && _definitions.Contains(e);

        /// <summary>
        /// Adds a definition to the group and writes the shared parameter file. A name or GUID that
        /// the file already holds is refused, as Revit does.
        /// </summary>
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (options == null || string.IsNullOrEmpty(options.Name)) throw new Autodesk.Revit.Exceptions.ArgumentException("The definition needs a name.", nameof(options));
            Guid guid = options.GUID == Guid.Empty ? Guid.NewGuid() : options.GUID;
            if (_group.File != null && _group.File.AllDefinitions.Any(d => d.GUID == guid || (d.OwnerGroup == _group && d.Name == options.Name)))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The shared parameter file already holds this definition.", nameof(options));
            ExternalDefinition definition = Add(options.Name, guid, options.GetDataType(), options.Description, options.Visible, options.UserModifiable);
            _group.File?.Save();
            return definition;
        }

        internal ExternalDefinition Add(string name, Guid guid, ForgeTypeId dataType, string description, bool visible, bool userModifiable)
        {
            var definition = new ExternalDefinition(name, guid, dataType, null)
            {
                Description = description ?? string.Empty,
                Visible = visible,
                UserModifiable = userModifiable,
                OwnerGroup = _group
            };
            _definitions.Add(definition);
            return definition;
        }

        internal IEnumerable<ExternalDefinition> All => _definitions;

        public IEnumerator GetEnumerator() => _definitions.GetEnumerator();
    }
}
