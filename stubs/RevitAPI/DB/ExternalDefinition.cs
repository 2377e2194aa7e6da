// Stand-in for Revit's Autodesk.Revit.DB.ExternalDefinition: a shared parameter definition from a shared parameter file.
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, Guid guid, ForgeTypeId dataType, ForgeTypeId groupTypeId)
            : base(name, dataType, groupTypeId)
        {
            GUID = guid;
        }

        public Guid GUID { get; }

        public string Description { get; internal set; } = string.Empty;

        public bool Visible { get; internal set; } = true;

        public bool UserModifiable { get; internal set; } = true;

        public DefinitionGroup OwnerGroup { get; internal set; }
    }
}
