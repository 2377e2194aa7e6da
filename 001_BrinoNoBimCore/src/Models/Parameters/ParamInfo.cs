using Autodesk.Revit.DB;

using BrinoNo.BimCore.Enumerations;
using BrinoNo.BimCore.Enums;
using BrinoNo.Common.ValueChecking.Interfaces;
using BrinoNo.Common.ValueConverter.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.BimCore.Models.Parameters
{
    /// <summary>
    /// Describes one parameter column; descriptors with the same Guid describe the same parameter.
    /// </summary>
    public class ParamInfo
    {
        public string Guid { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The name followed by the source in brackets, so that an instance and a type parameter
        /// of the same name can be told apart.
        /// </summary>
        public string NameSource
        {
            get
            {
                if (Source == ParameterSource.NotDefined)
                    return Name;
                return $"{Name} [{Source}]";
            }
        }

        /// <summary>
        /// The parameter's data type (spec), e.g. SpecTypeId.Boolean.YesNo.
        /// </summary>
        public ForgeTypeId Type { get; set; }

        public ParameterSource Source { get; set; }

        public StorageType ParamStorageType { get; set; } = StorageType.None;

        public bool IsReadOnly { get; set; }

        public bool IsShared
        {
            get
            {
                switch (Source)
                {
                    case ParameterSource.InstanceShared:
                    case ParameterSource.TypeShared:
                    case ParameterSource.FamilyShared:
                    case ParameterSource.HostInstanceShared:
                    case ParameterSource.HostTypeShared:
                    case ParameterSource.HostFamilyShared:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public BuiltInParameter BiP { get; set; } = BuiltInParameter.INVALID;

        /// <summary>
        /// Unit type (spec) the values are measured in.
        /// </summary>
        public ForgeTypeId UT { get; set; }

        /// <summary>
        /// Display unit the values are shown in.
        /// </summary>
        public ForgeTypeId DUT { get; set; }

        /// <summary>
        /// A parameter this descriptor was made from, if any.
        /// </summary>
        public Parameter P { get; set; }

        public DisplayGroupType DisplayGroup { get; set; } = DisplayGroupType.Column;

        /// <summary>
        /// Reads and writes the API value; its own ParameterProvider finds the Revit parameter.
        /// </summary>
        public IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; set; }

        public IValueCheckForObject ValueChecker { get; set; }

        public IValueConverter<object, object> ValueConverterFromApi { get; set; }

        public IValueConverter<object, object> ValueConverterToApi { get; set; }

        /// <summary>
        /// The value of this parameter on e, converted for display. Null when e is null or the
        /// descriptor has no provider.
        /// </summary>
        public object this[Element e, bool appendUnits = true]
        {
            get
            {
                if (e == null || ParameterProvider == null)
                    return null;
                var value = ParameterProvider.Provide(e);
                return ValueConverterFromApi == null ? value : ValueConverterFromApi.Convert(value, appendUnits);
            }
        }

        /// <summary>
        /// As the value above; without convert the value is given as the provider reads it.
        /// </summary>
        public object this[Element e, bool appendUnits, bool convert]
        {
            get
            {
                if (convert)
                    return this[e, appendUnits];
                return e == null || ParameterProvider == null ? null : ParameterProvider.Provide(e);
            }
        }

        public override bool Equals(object obj)
        {
            return obj is ParamInfo other && other.Guid == Guid;
        }

        public override int GetHashCode()
        {
            return (Guid ?? string.Empty).GetHashCode();
        }
    }
}
