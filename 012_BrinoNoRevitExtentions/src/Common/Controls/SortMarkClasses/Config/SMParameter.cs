/*
 * Describes a parameter by internal name, kind, source and storage type, saved as XML attributes.
 * The lookup data such as Exists, BiP, units and the value provider is not saved and comes from
 * matching against the parameters the elements have. FullGuid is the key used to compare
 * parameters across lists.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// One parameter a sort-mark configuration groups, numbers, sorts or marks by. It is known by
    /// its internal name (a BuiltInParameter name for built-in parameters) and by where its value
    /// is read: the element, its type or its host.
    /// </summary>
    [Serializable]
    public class SMParameter
    {
        public enum ParameterStorageType
        {
            None,
            Double,
            Integer,
            String,
            ElementId
        }

        public enum ParameterType
        {
            Built,
            Shared,
            Project,
            Calculated,
            /// <summary>
            /// Another name for Built with the same value, so code using either name compares
            /// equal.
            /// </summary>
            BuildInParameter = Built
        }

        public enum ParameterSource
        {
            Instance,
            Type,
            SharedParameter,
            TypeParameter,
            SharedTypeParameter,
            Host,
            HostType,
            CalculatedParameter,
            InstanceCalculatedParameter,
            TypeCalculated,
            ManuallyInput,
            /// <summary>
            /// Aliases of SharedParameter and SharedTypeParameter with the same values.
            /// </summary>
            InstanceShared = SharedParameter,
            TypeShared = SharedTypeParameter
        }

        public SMParameter()
        {
        }

        public SMParameter(string internalName, ParameterType type, ParameterSource source, ParameterStorageType storageType)
        {
            InternalName = internalName;
            Type = type;
            Source = source;
            StorageType = storageType;
        }

        [XmlAttribute]
        public string InternalName { get; set; } = string.Empty;

        [XmlAttribute]
        public string DisplayNameValue { get; set; }

        [XmlAttribute]
        public ParameterType Type { get; set; } = ParameterType.Project;

        [XmlAttribute]
        public ParameterSource Source { get; set; } = ParameterSource.Instance;

        [XmlAttribute]
        public ParameterStorageType StorageType { get; set; } = ParameterStorageType.String;

        [XmlAttribute]
        public string Guid { get; set; } = string.Empty;

        [XmlAttribute]
        public double Toleration { get; set; }

        /// <summary>
        /// Not saved; SMConfig sets it to false for a sort-mark parameter the elements do not have.
        /// </summary>
        [XmlIgnore]
        public bool Exists { get; set; }

        [XmlIgnore]
        public BuiltInParameter BiP { get; set; } = BuiltInParameter.INVALID;

        [XmlIgnore]
        public ForgeTypeId ParameterUnitType { get; set; }

        [XmlIgnore]
        public ForgeTypeId DefinitionParameterType { get; set; }

        [XmlIgnore]
        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }

        /// <summary>
        /// Falls back to the internal name when no display name was stored.
        /// </summary>
        [XmlIgnore]
        public string DisplayName => string.IsNullOrEmpty(DisplayNameValue) ? InternalName : DisplayNameValue;

        [XmlIgnore]
        public string InternalDisplayName => InternalName;

        /// <summary>
        /// Uses the GUID when set and the internal name otherwise: a project instance parameter
        /// "Mark" with no GUID gives "Instance:Project:Mark". The same name read from the type gets
        /// a different key.
        /// </summary>
        [XmlIgnore]
        public string FullGuid => Source + ":" + Type + ":" + (string.IsNullOrEmpty(Guid) ? InternalName : Guid);

        /// <summary>
        /// Only the two type-parameter sources count; Type, HostType and TypeCalculated do not.
        /// </summary>
        [XmlIgnore]
        public bool IsTypeSource => Source == ParameterSource.TypeParameter || Source == ParameterSource.SharedTypeParameter;

        /// <summary>
        /// Wraps the current FullGuid, so a later change to source, type or GUID is not reflected
        /// in an ID already made.
        /// </summary>
        public SMParameterId ID() => new SMParameterId(FullGuid);

        /// <summary>
        /// The type of the parameter's values in a data table.
        /// </summary>
        public Type DisplaySystemType() => StorageType == ParameterStorageType.Integer ? typeof(int) : StorageType == ParameterStorageType.Double ? typeof(double) : typeof(string);

        public override string ToString() => DisplayName;
    }

    /// <summary>
    /// Holds a parameter key as text; the value is fixed at creation.
    /// </summary>
    public class SMParameterId
    {
        public SMParameterId(string value) { Value = value; }

        public string Value { get; }
    }
}
