/*
 * Describes a Revit parameter as an XML-serializable object that extends ParameterInfoBase with
 * group label, unit and spec ids, read-only and shared flags, formula and value strings. It can be
 * filled from a live Parameter, a FamilyParameter, another base description or plain arguments.
 * Static helpers extract such descriptions from elements, types and family documents, match them
 * within lists, resolve them back to a live Parameter on an instance or its type, and turn field
 * names into ElementIds. The static _valuesForCloud flag, set by the Extract…FromElements methods,
 * decides how the Parameter constructor formats values, so every later construction reads whatever
 * the last such call left. SaveParameters and RestoreParameters work as a pair through
 * ParameterInformationForRestore.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.StorageClasses;
using BrinoNo.Geometry;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.Utilities;
using BrinoNo.Utilities.EnumUtils;
using Autodesk.Revit.DB;
using GroupTypeId = Autodesk.Revit.DB.GroupTypeId;
using SpecTypeId = Autodesk.Revit.DB.SpecTypeId;

namespace BrinoNo.ElementExtentions
{
    public class ParameterInfo : ParameterInfoBase
    {
        #region fields

        private bool _virtual = false;
        private string _group;
        /// <summary>
        /// Both ForgeTypeIds start as empty ids rather than null, so comparisons and serialization
        /// still work when the unit lookups in the constructors fail or are skipped.
        /// </summary>
        private ForgeTypeId _displayUnitType = new ForgeTypeId();
        private ForgeTypeId _unitType = new ForgeTypeId();
        private bool _isReadOnly = false;
        private bool _isDeterminedByFormula = false;
        private string _formula;
        private bool _isShared = false;
        private bool _hasValue = true;
        /// <summary>
        /// Holds the value string for display; when _valuesForCloud is set, area, volume and length
        /// values are instead stored as culture-fixed numbers converted by MyUnit.
        /// </summary>
        private string _value;
        /// <summary>
        /// Second string form of the value, produced by GetParameterValueString with its flag set
        /// to true, beside the false form kept in _value.
        /// </summary>
        private string _apiValue;
        private double _apiValueDouble;
        private List<KeyValue> _keyValueList;
        /// <summary>
        /// The live Revit parameter this description was built from; only the Parameter constructor
        /// sets it.
        /// </summary>
        Parameter p = null;
        /// <summary>
        /// Shared by all instances and read only by the Parameter constructor;
        /// ExtractParametersFromElements and ExtractCommonParametersFromElements overwrite it, so
        /// it persists between unrelated calls until the next extraction.
        /// </summary>
        private static bool _valuesForCloud = false;

        #endregion
        #region properties

        /// <summary>
        /// Returns the object itself; it is excluded from XML because the serializer would
        /// otherwise walk into the same object again through this property.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ParameterInfo Self => this;
        public bool Virtual { get => _virtual; set => _virtual = value; }
        public string Group { get => _group; set => _group = value; }
        public ForgeTypeId DisplayUnitType { get => _displayUnitType; set => _displayUnitType = value; }
        public ForgeTypeId UnitType { get => _unitType; set => _unitType = value; }
        public bool IsReadOnly { get => _isReadOnly; set => _isReadOnly = value; }
        public bool IsDeterminedByFormula { get => _isDeterminedByFormula; set => _isDeterminedByFormula = value; }
        public string Formula { get => _formula; set => _formula = value; }
        public bool IsShared { get => _isShared; set => _isShared = value; }
        public bool HasValue { get => _hasValue; set => _hasValue = value; }
        public string Value { get => _value; set => _value = value; }
        public string ApiValue { get => _apiValue; set => _apiValue = value; }
        public double ApiValueDouble { get => _apiValueDouble; set => _apiValueDouble = value; }
        public List<KeyValue> KeyValueList { get => _keyValueList; set => _keyValueList = value; }
        /// <summary>
        /// A live Revit Parameter cannot be written to XML, so it is skipped and is null after
        /// deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Parameter P { get => p; set => p = value; }
        /// <summary>
        /// When set, RestoreParameters looks the target parameter up with this description instead
        /// of the saved one, letting a value move to a parameter of a different name or id.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ParameterInfo MappedToParameterInfo { get; set; }

        /// <summary>
        /// Snapshot written by SaveParameters and consumed by RestoreParameters; null means nothing
        /// will be restored for this entry.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ParameterInformation ParameterInformationForRestore { get; set; }
        #endregion
        #region constructors

        /// <summary>
        /// Reads each attribute in its own try block so one failing read leaves only that field at
        /// its default while the rest still fill in. The name read is outside any try, so a null
        /// parameter or definition throws to the caller.
        /// </summary>
        public ParameterInfo(Parameter parameter, bool instance = true)
        {
            p = parameter;
            Name = parameter.Definition.Name;
            // For a non-internal definition the as-cast gives null, the resulting exception is
            // swallowed and BuiltinParam keeps its prior value.
            try { if (EnumerationExtensions.IsEnumDefined(typeof(BuiltInParameter), (parameter.Definition as InternalDefinition).BuiltInParameter)) BuiltinParam = (parameter.Definition as InternalDefinition).BuiltInParameter; } catch { }
            try { ParameterGroup = ParameterUtilsAc.GetParameterGroupForgeId(parameter.Definition); } catch { }
            // Stores the readable label of the parameter's group, separate from the ParameterGroup
            // id set just above.
            try { _group = LabelUtils.GetLabelForGroup(ParameterUtilsAc.GetParameterGroupForgeId(parameter.Definition)); } catch { }
            try { ParameterType = parameter.Definition.GetDataType(); } catch { }
            try { if (EnumerationExtensions.IsEnumDefined(typeof(StorageType), parameter.StorageType)) StorageType = parameter.StorageType; } catch { }
            try { if (MyUnit.HasDisplayUnitType(parameter)) { _displayUnitType = MyUnit.GetDisplayUnitTypeId(parameter); } } catch { }
            // The unit type is the definition's data type, the same value as ParameterType; the
            // cloud branch below tests it against the area, volume and length specs.
            try { _unitType = parameter.Definition.GetDataType(); } catch { }
            Instance = instance;
            // If the GUID cannot be read, the info is downgraded to non-shared with an empty GUID
            // so IsShared and SharedGUID stay consistent.
            _isShared = parameter.IsShared;
            if (_isShared) {
                try { SharedGUID = parameter.GUID.ToString(); } catch { SharedGUID = ""; _isShared = false; }
            }
            try { _isReadOnly = parameter.IsReadOnly; } catch { }
            // Writes the base class field directly rather than going through the ParameterId
            // property.
            try { _parameterId = parameter.Id.IntegerValue; } catch { }
            try { _hasValue = parameter.HasValue; } catch { }
            try {
                // In cloud mode only area, volume and length specs are converted to
                // millimetre-based numbers and their display unit is read again; any other spec,
                // and any failure, falls back to the ordinary string, which stays null if that
                // read also throws.
                if (_valuesForCloud) {
                    if (_unitType == SpecTypeId.Area) {
                        _value = ParameterValueForCloudinMm(parameter, MyUnit.ConvertFromInternalUnitsToSQUAREMILLIMETERS);
                        _displayUnitType = MyUnit.GetDisplayUnitTypeId(parameter);
                    }
                    else if (_unitType == SpecTypeId.Volume) {
                        _value = ParameterValueForCloudinMm(parameter, MyUnit.ConvertFromInternalUnitsToCUBICMILLIMETERS);
                        _displayUnitType = MyUnit.GetDisplayUnitTypeId(parameter);
                    }
                    else if (_unitType == SpecTypeId.Length) {
                        _value = ParameterValueForCloudinMm(parameter, MyUnit.ConvertFromInternalUnitsToMillimeters);
                        _displayUnitType = MyUnit.GetDisplayUnitTypeId(parameter);
                    }
                    else {
                        _value = ParameterUtilsAc.GetParameterValueString(parameter, false);
                    }
                }
                else
                    _value = ParameterUtilsAc.GetParameterValueString(parameter, false);
            } catch (Exception) { }
            // Read independently of the cloud flag, so ApiValue has the same form in both modes.
            try { _apiValue = ParameterUtilsAc.GetParameterValueString(parameter, true); } catch { }
        }
        /// <summary>
        /// Runs the full Parameter constructor first, then repeats the display-unit read when
        /// initDisplayUnitType is true; a failure there leaves the value that constructor already
        /// set.
        /// </summary>
        public ParameterInfo(Parameter parameter, bool instance, bool initDisplayUnitType)
            : this(parameter, instance)
        {
            try { if (initDisplayUnitType) { if (MyUnit.HasDisplayUnitType(parameter)) { _displayUnitType = MyUnit.GetDisplayUnitTypeId(parameter); } } } catch { }
        }
        /// <summary>
        /// Builds a description with no backing parameter: instance-level, under a fixed group
        /// label string, and with every other field at its default.
        /// </summary>
        public ParameterInfo(string name, StorageType storageType)
        {
            Name = name;
            Instance = true;
            _group = "BID Grouping";
            StorageType = storageType;
        }
        /// <summary>
        /// The id goes through the ParameterId property, unlike the Parameter constructor, which
        /// writes the field directly.
        /// </summary>
        public ParameterInfo(string name, StorageType storageType, string group, bool instance, int id)
        {
            Name = name;
            Instance = instance;
            _group = group;
            StorageType = storageType;
            ParameterId = id;
        }
        /// <summary>
        /// Sets Group through its property; StorageType and ParameterGroup keep their defaults.
        /// </summary>
        public ParameterInfo(string name, BuiltInParameter built_in, int id, string group, bool instance, bool read_only)
        {
            BuiltinParam = built_in;
            Name = name;
            Instance = instance;
            Group = group;
            IsReadOnly = read_only;
            ParameterId = id;
        }
        /// <summary>
        /// Chains to the name/storage constructor, so the fixed group label and the instance flag
        /// apply here too.
        /// </summary>
        public ParameterInfo(string name, StorageType storageType, string mlCode)
            : this(name, storageType)
        {
            this.mlCode = mlCode;
        }
        public ParameterInfo(string name, bool instance, string group)
        {
            Name = name;
            Instance = instance;
            _group = group;
        }
        /// <summary>
        /// Same as the constructor above plus mlCode; StorageType is not set.
        /// </summary>
        public ParameterInfo(string name, bool instance, string group, string mlCode)
        {
            Name = name;
            Instance = instance;
            _group = group;
            this.mlCode = mlCode;
        }

        /// <summary>
        /// Copies only the fields held by ParameterInfoBase; Group, unit types, values and flags
        /// declared in this class stay at their defaults.
        /// </summary>
        public ParameterInfo(ParameterInfoBase parameterInfoBase)
        {
            Name = parameterInfoBase.Name;
            BuiltinParam = parameterInfoBase.BuiltinParam;
            Instance = parameterInfoBase.Instance;
            mlCode = parameterInfoBase.mlCode;
            ParameterGroup = parameterInfoBase.ParameterGroup;
            ParameterId = parameterInfoBase.ParameterId;
            ParameterType = parameterInfoBase.ParameterType;
            SharedGroupOwner = parameterInfoBase.SharedGroupOwner;
            SharedGUID = parameterInfoBase.SharedGUID;
            SharedParametersFilePath = parameterInfoBase.SharedParametersFilePath;
        }
        /// <summary>
        /// Used by XmlSerializer, which needs a public parameterless constructor, and by
        /// GetSharedParametersAsParameterInfo.
        /// </summary>
        public ParameterInfo() { }
        /// <summary>
        /// A null argument yields an empty description. The group, data type and unit type reads
        /// are outside any try, so a failure there throws to the caller; HasValue keeps its default
        /// of true.
        /// </summary>
        public ParameterInfo(FamilyParameter familyParameter)
        {
            if (familyParameter != null) {
                Name = familyParameter.Definition.Name;
                StorageType = familyParameter.StorageType;
                Instance = familyParameter.IsInstance;
                try {
                    // IsShared is assigned only when true, and the owner group name is taken only
                    // from an ExternalDefinition, so internal shared definitions leave
                    // SharedGroupOwner unset.
                    if (familyParameter.IsShared) {
                        IsShared = familyParameter.IsShared;
                        SharedGUID = familyParameter.GUID.ToString();
                        try {
                            if (familyParameter.Definition is ExternalDefinition)
                                SharedGroupOwner = ((ExternalDefinition)familyParameter.Definition).OwnerGroup.Name;
                        } catch { }
                    }
                } catch { }
                ParameterGroup = ParameterUtilsAc.GetParameterGroupForgeId(familyParameter.Definition);
                ParameterType = familyParameter.Definition.GetDataType();
                UnitType = familyParameter.Definition.GetDataType();
                try {
                    // Only specs that carry display units get a unit id; for others
                    // DisplayUnitType stays the empty id set by the field initializer.
                    if (MyUnit.HasDisplayUnitType(familyParameter.Definition.GetDataType()))
                    {
                        DisplayUnitType = familyParameter.GetUnitTypeId();
                    }
                } catch { }
                try {
                    if (Enum.IsDefined(typeof(BuiltInParameter), (familyParameter.Definition as InternalDefinition).BuiltInParameter)) BuiltinParam
                               = (familyParameter.Definition as InternalDefinition).BuiltInParameter;
                } catch { }
                try {
                    // Formula text is copied only for formula-driven parameters, so Formula is
                    // null otherwise.
                    if (familyParameter.IsDeterminedByFormula) {
                        IsDeterminedByFormula = familyParameter.IsDeterminedByFormula;
                        Formula = familyParameter.Formula;
                    }
                } catch { }
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Lists and combo boxes that call ToString show the parameter name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Returns the first entry whose name matches exactly, case-sensitively; a null list throws
        /// inside the try and null is returned.
        /// </summary>
        public static ParameterInfo GetFromList(List<ParameterInfo> list, string name)
        {
            try {
                foreach (ParameterInfo parInfo in list) {
                    if (parInfo.Name == name)
                        return parInfo;
                }
            } catch { }
            return null;
        }
        /// <summary>
        /// Compares each entry's ParameterId, not its BuiltinParam, with the enum's integer value;
        /// an enum value of -5 matches an entry whose ParameterId is -5.
        /// </summary>
        public static ParameterInfo GetFromList(List<ParameterInfo> list, BuiltInParameter parameter)
        {
            try {
                int bip = (int)parameter;
                foreach (ParameterInfo parInfo in list) {
                    if (parInfo.ParameterId == bip)
                    { return parInfo; }
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Tests every entry in list order against two rules and returns the first that passes
        /// either one. The first rule is an equal BuiltinParam when pi is built-in and not -1; the
        /// second is equal storage type, data type and name. An earlier entry matching by name
        /// therefore wins over a later one matching by built-in id. An exception on one entry only
        /// skips that entry.
        /// </summary>
        public static ParameterInfo GetFromList(List<ParameterInfo> list, ParameterInfo pi)
        {
            try {
                foreach (ParameterInfo parInfo in list)
            {
                try {
                    if (pi.IsBuiltinParameter && (int)pi.BuiltinParam != -1) {
                        if (parInfo.BuiltinParam == pi.BuiltinParam) { return parInfo; }
                    }
                    if (parInfo.StorageType == pi.StorageType && parInfo.ParameterType == pi.ParameterType && parInfo.Name
                           == pi.Name) { return parInfo; }
                } catch { }
            }
        }
            catch { }
            return null;
        }
        /// <summary>
        /// Copies this description onto an existing object. KeyValueList is assigned by reference,
        /// so both objects share one list. BuiltinParam and StorageType are copied only when they
        /// hold defined enum values. UnitType, Formula, ApiValue, P and SharedGroupOwner are not
        /// copied.
        /// </summary>
        public void ClonePi(ParameterInfo piClone)
        {
            if (piClone != null) {
                if (EnumerationExtensions.IsEnumDefined(typeof(BuiltInParameter), BuiltinParam)) { piClone.BuiltinParam = BuiltinParam; }
                piClone._displayUnitType = DisplayUnitType;
                piClone.Group = Group;
                piClone.HasValue = HasValue;
                piClone.Instance = Instance;
                piClone.IsReadOnly = IsReadOnly;
                piClone.IsShared = IsShared;
                piClone.KeyValueList = KeyValueList;
                piClone.Name = Name;
                piClone.ParameterGroup = ParameterGroup;
                piClone.ParameterId = ParameterId;
                piClone.ParameterType = ParameterType;
                piClone.SharedGUID = SharedGUID;
                if (EnumerationExtensions.IsEnumDefined(typeof(StorageType), StorageType)) piClone.StorageType = StorageType;
                piClone.Value = Value;
                piClone.mlCode = mlCode;
            }
        }

        /// <summary>
        /// A null other throws inside the try and yields false.
        /// </summary>
        public bool IsEqualByNameStorageAndType(ParameterInfo other)
        {
            try {
                return Name == other.Name && ParameterType == other.ParameterType && StorageType == other.StorageType;
            }
            catch { return false; }
        }

        /// <summary>
        /// Instance and StorageType must always agree. After that, equal built-in ids (neither -1)
        /// return true at once, before the group is compared. Otherwise group and
        /// IsBuiltinParameter must agree, names are compared only when both ids are -1, and
        /// built-in ids only when both are set. If one id is -1 and the other is not, neither the
        /// name nor the id is compared. A null argument gives false.
        /// </summary>
        public bool IsEqual(ParameterInfo parameterInfo)
        {
            bool result = true;
            try {
                if (Instance != parameterInfo.Instance) result = false;
                if (result) {
                    if (StorageType != parameterInfo.StorageType) result = false;
                    if (result) {
                        if ((int)BuiltinParam != -1 && (int)parameterInfo.BuiltinParam != -1 && BuiltinParam == parameterInfo.BuiltinParam)
                            return true;
                        if (ParameterGroup != parameterInfo.ParameterGroup) result = false;
                        if (result) {
                            if (IsBuiltinParameter != parameterInfo.IsBuiltinParameter) result = false;
                            if (result) {
                                if ((int)BuiltinParam == -1 && (int)parameterInfo.BuiltinParam == -1 && Name != parameterInfo.Name) result = false;
                                if (result) {
                                    if ((int)BuiltinParam != -1 && (int)parameterInfo.BuiltinParam != -1 && BuiltinParam != parameterInfo.BuiltinParam) result = false;
                                }
                            }
                        }
                    }
                }
            }
            catch { result = false; }
            return result;
        }
        
        /// <summary>
        /// Looks on the element for instance descriptions and on its type element otherwise. The
        /// built-in id is tried first when it is not -1, then the name; returns null when neither
        /// resolves or anything throws.
        /// </summary>
        public static Parameter GetParameter(Element element, ParameterInfo parameterInfo)
        {
            Parameter parameter = null;
            try {
                if (parameterInfo.Instance) {
                    if ((int)parameterInfo.BuiltinParam != -1) parameter = ParameterUtilsAc.GetParameter(element, parameterInfo.BuiltinParam);
                    if (parameter == null && !String.IsNullOrWhiteSpace(parameterInfo.Name)) parameter = ParameterUtilsAc.GetParameter(element, parameterInfo.Name);
                }
                else {
                    Element tp = ElementInfoUtils.GetObjectTypeAsElement(element, null);
                    if (tp != null) {
                        if ((int)parameterInfo.BuiltinParam != -1) parameter = ParameterUtilsAc.GetParameter(tp, parameterInfo.BuiltinParam);
                        if (parameter == null && !String.IsNullOrWhiteSpace(parameterInfo.Name)) parameter = ParameterUtilsAc.GetParameter(tp, parameterInfo.Name);
                    }
                }
            }
            catch { }
            return parameter;
        }

        /// <summary>
        /// Like GetParameter, but when the preferred side (instance or type) lacks the parameter it
        /// tries the other side and reports where it was found through instance. If the preferred
        /// side resolves it, instance is left as the caller passed it. Example: for an instance
        /// description, an element without it and a type that has it, the type's parameter is
        /// returned and instance becomes false.
        /// </summary>
        public static Parameter GetParameterInstanceOrType(Element element, ParameterInfo parameterInfo, ref bool instance)
        {
            Parameter parameter = null;
            try {
                if (parameterInfo.Instance) {
                    if ((int)parameterInfo.BuiltinParam != -1) parameter = ParameterUtilsAc.GetParameter(element, parameterInfo.BuiltinParam);
                    if (parameter == null && !String.IsNullOrWhiteSpace(parameterInfo.Name)) parameter = ParameterUtilsAc.GetParameter(element, parameterInfo.Name);
                    if (parameter == null) {
                        Element tp = ElementInfoUtils.GetObjectTypeAsElement(element, null);
                        if (tp != null) {
                            if ((int)parameterInfo.BuiltinParam != -1) parameter = ParameterUtilsAc.GetParameter(tp, parameterInfo.BuiltinParam);
                            if (parameter == null && !String.IsNullOrWhiteSpace(parameterInfo.Name)) parameter = ParameterUtilsAc.GetParameter(tp, parameterInfo.Name);
                            if (parameter != null) instance = false;
                        }
                    }
                }
                else {
                    Element tp = ElementInfoUtils.GetObjectTypeAsElement(element, null);
                    if (tp != null) {
                        if ((int)parameterInfo.BuiltinParam != -1) parameter = ParameterUtilsAc.GetParameter(tp, parameterInfo.BuiltinParam);
                        if (parameter == null && !String.IsNullOrWhiteSpace(parameterInfo.Name)) parameter = ParameterUtilsAc.GetParameter(tp, parameterInfo.Name);
                    }
                    if (parameter == null) {
                        if ((int)parameterInfo.BuiltinParam != -1) parameter = ParameterUtilsAc.GetParameter(element, parameterInfo.BuiltinParam);
                        if (parameter == null && !String.IsNullOrWhiteSpace(parameterInfo.Name)) parameter = ParameterUtilsAc.GetParameter(element, parameterInfo.Name);
                        if (parameter != null) instance = true;
                    }
                }
                // When the element is itself an ElementType, whatever was found belongs to a type,
                // so both the ref flag and the passed description's Instance are set to false;
                // this mutates the caller's object.
                if (element != null && element is ElementType && parameter != null && (parameterInfo.Instance || instance)) {
                    parameterInfo.Instance = false;
                    instance = false;
                }
            } catch { }
            return parameter;
        }
        /// <summary>
        /// Builds an empty table with one column typed as ParameterInfo; the other columns keep the
        /// DataTable default type of string.
        /// </summary>
        public static DataTable GetElementsDataStructure4ParameterInfo()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Index");
            dt.Columns.Add("Element", typeof(ParameterInfo));
            dt.Columns.Add("FamilyName");
            dt.Columns.Add("TypeName");
            dt.Columns.Add("FamilyTypeName");
            return dt;
        }
        /// <summary>
        /// Starts from Name and swaps in the localized built-in label. Both branches cast
        /// ParameterId, not BuiltinParam, to the enum, and the second applies only when
        /// BuiltinParam is -1 and ParameterId is a defined enum value other than -1. If the label
        /// lookup throws, the name is returned unchanged.
        /// </summary>
        public static string GetParameterInfoName(ParameterInfo pi)
        {
            string paramName = "";
            try {
                if (pi != null) {
                    paramName = pi.Name;
                    if ((int)pi.BuiltinParam != -1) paramName = LabelUtils.GetLabelFor((BuiltInParameter)pi.ParameterId);
                    else if (Enum.IsDefined(typeof(BuiltInParameter), pi.ParameterId)) if (pi.ParameterId != -1) paramName = LabelUtils.GetLabelFor((BuiltInParameter)pi.ParameterId);
                }
            }
            catch { }
            return paramName;
        }

        /// <summary>
        /// When instance is true only instance-bound shared parameters are kept; when false,
        /// instance and type ones both pass. Each definition's group id must equal the
        /// parameterType argument, and one of its categories must have categoryId. Results carry
        /// only Instance, Name, ParameterGroup and ParameterType.
        /// </summary>
        public static List<ParameterInfo> GetSharedParametersAsParameterInfo(Document doc, int categoryId, ForgeTypeId parameterType, bool instance)
        {
            List<ParameterInfo> spil = new List<ParameterInfo>();
            List<SharedParameterInfo> allSharedParameters = SharedParameterInfo.GetSharedParameterInfoDefinitions(doc, true);
            if (allSharedParameters != null && allSharedParameters.Count > 0) {
                foreach (SharedParameterInfo spi in allSharedParameters) {
                    try {
                        if (spi != null) {
                            if (instance && !spi.isInstance) continue;
                            if (ParameterUtilsAc.GetParameterGroupForgeId(spi.ParameterDefinition) != parameterType) continue;
                            if (spi.Categories != null && spi.Categories.Any((x) =>x.Id.IntegerValue == categoryId )) {
                                ParameterInfo pi = new ParameterInfo();
                                pi.Instance = spi.isInstance;
                                pi.Name = spi.ParameterDefinition.Name;
                                pi.ParameterGroup = ParameterUtilsAc.GetParameterGroupForgeId(spi.ParameterDefinition);
                                pi.ParameterType = spi.ParameterDefinition.GetDataType();
                                spil.Add(pi);
                            }
                        }
                    } catch { }
                }
            }
            return spil;
        }

        /// <summary>
        /// Takes the storage type from the first element on which the description resolves; None if
        /// none resolves or the list is null.
        /// </summary>
        public static StorageType GetStorageType(List<ElementInfoCS> elements, ParameterInfo pI)
        {
            StorageType st = StorageType.None;
            try {
                foreach (ElementInfoCS elementInfo in elements) {
                    if (elementInfo != null && elementInfo.Element != null) {
                        Parameter parameter = ParameterInfo.GetParameter(elementInfo.Element, pI);
                        if (parameter != null) {
                            st = parameter.StorageType;
                            break;
                        }
                    }
                }
            } catch { }
            return st;
        }

        /// <summary>
        /// Runs two passes. The first walks groupFields in order, taking the id of a grouping
        /// parameter with that exact name, or else a selected parameter whose display name matches.
        /// The second appends each selected parameter's id not yet listed, so grouping fields come
        /// first in field order. A repeated field name is added again, since the first pass does
        /// not check for duplicates.
        /// </summary>
        public static List<ElementId> GetFieldsParametrIds(List<string> groupFields, Dictionary<string, ParameterInfo> groupingParameters, List<ParameterInfo> selectedParameters, Dictionary<string, ParameterInfo> allParametersDic)
        {
            List<ParameterInfo> allParameters = null;
            try { if (allParametersDic != null) allParameters = allParametersDic.Values.ToList(); } catch { }
            List<ElementId> groupFieldsIds = new List<ElementId>();
            try {
                foreach (string fieldName in groupFields)
                {
                    try {
                        bool founded = false;
                        foreach (var gp in groupingParameters)
                        {
                            if (gp.Value.Name == fieldName)
                            {
                                groupFieldsIds.Add(new ElementId(gp.Value.ParameterId));
                                founded = true;
                                break;
                            }
                        }
                        if (!founded)
                        {
                            foreach (ParameterInfo parInfo in selectedParameters)
                            {
                                if (ParameterInfo.GetParameterInfoName(parInfo) == fieldName)
                                {
                                    // For a shared selected parameter, the id of a shared entry in
                                    // allParameters with the same display name and GUID replaces
                                    // its own id when that id is not -1.
                                    var elid = new ElementId(parInfo.ParameterId);
                                    if (allParameters != null) {
                                        try {
                                            var fi = allParameters.Find((x) => GetParameterInfoName(x) == parInfo.Name && x.IsShared && parInfo.IsShared && x.SharedGUID == parInfo.SharedGUID);
                                            if (fi != null && fi.ParameterId != -1) {
                                                elid = new ElementId(fi.ParameterId);
                                            }
                                        } catch { }
                                    }
                                    groupFieldsIds.Add(elid);
                                    break;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
            try {
                foreach (ParameterInfo parInfo in selectedParameters)
                {
                    var elid = new ElementId(parInfo.ParameterId);
                    if (allParameters != null) {
                        try {
                            // This lookup matches on display name and shared flags only, without
                            // the GUID comparison used in the first pass.
                            var fi = allParameters.Find((x) => GetParameterInfoName(x) == parInfo.Name && x.IsShared && parInfo.IsShared);
                            if (fi != null && fi.ParameterId != -1) {
                                elid = new ElementId(fi.ParameterId);
                            }
                        } catch { }
                    }
                    if (!groupFieldsIds.Contains(elid)) groupFieldsIds.Add(elid);
                }
            }
            catch { }
            return groupFieldsIds;
        }

        /// <summary>
        /// Same two passes as the dictionary overload, but the first pass skips grouping and
        /// selected entries whose id equals the invalid ElementId value; the second pass does not
        /// skip them.
        /// </summary>
        public static List<ElementId> GetFieldsParametrIds(List<string> groupFields, List<ParameterInfo> groupingParameters, List<ParameterInfo> selectedParameters, List<ParameterInfo> allParameters)
        {
            List<ElementId> groupFieldsIds = new List<ElementId>();
            try {
                foreach (string fieldName in groupFields) {
                    try {
                        bool founded = false;
                        foreach (var pi in groupingParameters) {
                            if (pi.ParameterId != ElementId.InvalidElementId.IntegerValue && pi.Name == fieldName) {
                                groupFieldsIds.Add(new ElementId(pi.ParameterId));
                                founded = true;
                                break;
                            }
                        }
                        if (!founded) {
                            foreach (ParameterInfo parInfo in selectedParameters) {
                                if (parInfo.ParameterId != ElementId.InvalidElementId.IntegerValue && GetParameterInfoName(parInfo) == fieldName) {
                                    var elid = new ElementId(parInfo.ParameterId);
                                    if (allParameters != null) {
                                        try {
                                            var fi = allParameters.Find((x) => GetParameterInfoName(x) == parInfo.Name && x.IsShared && parInfo.IsShared && x.SharedGUID == parInfo.SharedGUID);
                                            if (fi != null && fi.ParameterId != ElementId.InvalidElementId.IntegerValue) {
                                                elid = new ElementId(fi.ParameterId);
                                            }
                                        } catch { }
                                    }
                                    groupFieldsIds.Add(elid);
                                    break;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
            try {
                foreach (ParameterInfo parInfo in selectedParameters) {
                    var elid = new ElementId(parInfo.ParameterId);
                    if (allParameters != null) {
                        try {
                            var fi = allParameters.Find((x) => GetParameterInfoName(x) == parInfo.Name && x.IsShared && parInfo.IsShared);
                            if (fi != null && fi.ParameterId != ElementId.InvalidElementId.IntegerValue) {
                                elid = new ElementId(fi.ParameterId);
                            }
                        } catch { }
                    }
                    if (!groupFieldsIds.Contains(elid)) groupFieldsIds.Add(elid);
                }
            }
            catch { }
            return groupFieldsIds;
        }

        /// <summary>
        /// Preset description for the element name with a built-in id and an Identity Data label;
        /// unlike the Mark preset, ParameterGroup is not set.
        /// </summary>
        public static ParameterInfo GetNameParameterInfo()
        {
            ParameterInfo pi = new ParameterInfo("Name", StorageType.String, "globalCaptionName");
            pi.Group = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData);
            pi.BuiltinParam = (BuiltInParameter)(-1006900);
            return pi;
        }

        /// <summary>
        /// Sets both the group id and its label, so it can be compared by group in IsEqual.
        /// </summary>
        public static ParameterInfo GetMarkParameterInfo()
        {
            ParameterInfo pi = new ParameterInfo("Mark", StorageType.String, "globalCaptionMark");
            pi.ParameterGroup = GroupTypeId.IdentityData;
            pi.Group = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData);
            pi.BuiltinParam = (BuiltInParameter)(-1001203);
            return pi;
        }

        /// <summary>
        /// Describes a value that belongs to no Revit parameter: it has a fixed ParameterId, no
        /// built-in id and the default group label from the chained constructor.
        /// </summary>
        public static ParameterInfo GetQuantityParameterInfo()
        {
            ParameterInfo pi = new ParameterInfo("res_Quantity", StorageType.Double, "globalCaptionQuantity");
            pi.ParameterId = -181818;
            return pi;
        }

        /// <summary>
        /// Type-level preset, so GetParameter looks for it on the element's type.
        /// </summary>
        public static ParameterInfo GetTypeParameterInfo()
        {
            ParameterInfo pi = new ParameterInfo("Type", StorageType.String, "globalCaptionType");
            pi.BuiltinParam = (BuiltInParameter)(-1002050);
            pi.Group = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData);
            pi.Instance = false;
            return pi;
        }
        /// <summary>
        /// Uses the localized label for the built-in id as its name when one is available,
        /// otherwise keeps "Symbol"; the empty mlCode is passed on as given.
        /// </summary>
        public static ParameterInfo GetSymbolParameterInfo()
        {
            ParameterInfo pi = new ParameterInfo("Symbol", StorageType.ElementId, "");
            try {
                string lableForSymbol = LabelUtils.GetLabelFor((BuiltInParameter)(-1006700));
                if (!string.IsNullOrWhiteSpace(lableForSymbol)) { pi.Name = lableForSymbol; }
            } catch { }
            pi.BuiltinParam = (BuiltInParameter)(-1006700);
            pi.Group = LabelUtils.GetLabelForGroup(GroupTypeId.Graphics);
            pi.Instance = false;
            return pi;
        }
        /// <summary>
        /// Read-only, instance-level preset found through its built-in id.
        /// </summary>
        public static ParameterInfo GetZoneNameParameterInfo()
        {
            ParameterInfo pi = new ParameterInfo("Zone Name", StorageType.String, "globalCaptionZoneName");
            pi.BuiltinParam = (BuiltInParameter)(-1114384);
            pi.IsReadOnly = true;
            pi.Instance = true;
            return pi;
        }

        #endregion
        #region static method
        /// <summary>
        /// Sets the shared cloud flag first so every ParameterInfo built below formats values
        /// accordingly. Elements are deduplicated by their unique id string, and null entries are
        /// skipped. Each element's own parameters are extracted before its type's, and
        /// ExtractParameters keeps only the first entry per name, so a name present on both keeps
        /// the instance version. A null or empty list gives an empty result.
        /// </summary>
        public static List<ParameterInfo> ExtractParametersFromElements(
            List<Element> elements,
            bool includeTypeParameters, bool forCloud)
        {
            _valuesForCloud = forCloud;
            List<ParameterInfo> parameters = new List<ParameterInfo>();
            if (!CollectionUtils.IsNullOrEmptyIList(elements)) {
                List<string> elemsIds = new List<string>();
                foreach (Element element in elements) {
                    try {
                        if (element == null) continue;
                        try {
                            string fullId = ElementInfoUtils.GetElementUniqueSpecificId(element);
                            if (!elemsIds.Any((string x) => x == fullId)) {
                                elemsIds.Add(fullId);
                                ExtractParameters(element, parameters);
                                if (includeTypeParameters) {
                                    ElementId elementTypeId = element.GetTypeId();
                                    if (elementTypeId != ElementId.InvalidElementId) {
                                        Element elementType = CollectorUtils.GetElement(element.Document, elementTypeId);
                                        if (elementType != null) {
                                            ExtractParameters(elementType, parameters);
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                    catch (Exception) { }
                }
            }
            return parameters;
        }

        /// <summary>
        /// Keeps an extracted parameter only if GetParameter resolves it on every element; since
        /// lookup follows pI.Instance, type descriptions are checked on each element's type.
        /// Entries equal by name, storage and data type are added once. An exception while testing
        /// one entry drops only that entry.
        /// </summary>
        public static List<ParameterInfo> ExtractCommonParametersFromElements(
            List<Element> elements,
            bool includeTypeParameters, bool forcloud)
        {
            _valuesForCloud = forcloud;
            List<ParameterInfo> parameters = new List<ParameterInfo>();
            List<ParameterInfo> parameterInfos = ExtractParametersFromElements(elements, includeTypeParameters, forcloud);

            if (!CollectionUtils.IsNullOrEmptyIList(parameterInfos)) {
                try {
                    foreach (ParameterInfo pI in parameterInfos)
                    {
                        if (pI != null) {
                            try {
                                if (elements.All((x) => GetParameter(x, pI) != null)) {
                                    if (!parameters.Any((x) => x.IsEqualByNameStorageAndType(pI))) {
                                        parameters.Add(pI);
                                    }
                                }
                            } catch { }
                        }
                    }
                } catch (Exception) { }
            }
            return parameters;
        }

        /// <summary>
        /// Deduplicates by name across the whole target list, so a second parameter with an already
        /// present name is ignored even if its id differs. Hidden definitions are skipped, and
        /// descriptions from an ElementType are flagged as type-level.
        /// </summary>
        public static void ExtractParameters(Element e, List<ParameterInfo> allParameters)
        {
            try {
                if (e != null && e.Id != ElementId.InvalidElementId) {
                    foreach (Parameter p in ParameterUtilsAc.ParametersSet(e)) {
                        if (!allParameters.Any((x) => x.Name == p.Definition.Name)) {
                            if (!ParameterUtilsAc.IsParameterHidden(p.Definition))
                                allParameters.Add(new ParameterInfo(p, e is ElementType ? false : true));
                        }
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Collects type parameters from the symbol and instance parameters from placed instances
        /// of that type. When no instance is placed, it opens the family document instead, reads
        /// FamilyManager parameters filtered by IsInstance against the two flags, and closes it
        /// without saving. Entries added from the family document are not checked against names
        /// already in the list. Any exception returns what was collected so far.
        /// </summary>
        public static List<ParameterInfo> ExtractParametersFromSymbol(Document document,
            FamilySymbol selectedTypeForReplace,
            bool incluteTypeParameters,
            bool includeInstanceParameters)
        {
            List<ParameterInfo> allParameters = new List<ParameterInfo>();
            try {
                if (incluteTypeParameters)
                {
                    ExtractParameters(selectedTypeForReplace, allParameters);
                }
                if (includeInstanceParameters && document != null) {
                    List<Element> elementsofType = CollectorUtils.GetAllModelElementsByElementType(selectedTypeForReplace, document);
                    if (!CollectionUtils.IsNullOrEmptyIList(elementsofType)) {
                        foreach (Element e in elementsofType)
                        {
                            try {
                                if (e != null && e.Id != ElementId.InvalidElementId) {
                                    ExtractParameters(e, allParameters);
                                }
                            } catch { }
                        }
                    }
                    else {
                        Document familyDocument = document.EditFamily(selectedTypeForReplace.Family);
                        if (familyDocument != null) {
                            if (familyDocument.IsFamilyDocument) {
                                if (familyDocument.FamilyManager != null) {
                                    if (familyDocument.FamilyManager.Parameters != null) {
                                        foreach (FamilyParameter parameter in familyDocument.FamilyManager.Parameters) {
                                            if (parameter != null) {
                                                if (incluteTypeParameters && !parameter.IsInstance) { allParameters.Add(new ParameterInfo(parameter)); }
                                                else if (includeInstanceParameters && parameter.IsInstance) { allParameters.Add(new ParameterInfo(parameter)); }
                                            }
                                        }
                                        familyDocument.Close(false);
                                    }
                                }
                            }
                        }
                    }
                }
            } catch { }
            return allParameters;
        }
        /// <summary>
        /// For each description that resolves to a writable parameter on the element, stores a
        /// ParameterInformation snapshot on it and adds it to the result. Missing or read-only ones
        /// get a null snapshot so an older snapshot cannot be restored later. The returned entries
        /// are the same objects as in the input list.
        /// </summary>
        public static List<ParameterInfo> SaveParameters(Element fi, List<ParameterInfo> neededParameters)
        {
            List<ParameterInfo> parameterInfos = new List<ParameterInfo>();
            try {
                if (fi != null && fi.Id != ElementId.InvalidElementId && !CollectionUtils.IsNullOrEmptyIList(neededParameters)) {
                    foreach (ParameterInfo parInfo in neededParameters)
                    {
                        Parameter fample = ParameterInfo.GetParameter(fi, parInfo);
                        if (fample != null && !fample.IsReadOnly) {
                            ParameterInformation parameterInformation = new ParameterInformation(fample);
                            parInfo.ParameterInformationForRestore = parameterInformation;
                            parameterInfos.Add(parInfo);
                        }
                        else { parInfo.ParameterInformationForRestore = null; }
                    }
                }
            } catch { }
            return parameterInfos;
        }
        /// <summary>
        /// Restores each saved snapshot onto elem, finding the target through MappedToParameterInfo
        /// when it is set and through the saved description otherwise. Entries with no snapshot or
        /// no matching parameter are skipped. A failure on one entry does not stop the rest.
        /// </summary>
        public static void RestoreParameters(Element elem, List<ParameterInfo> parametersForRestore)
        {
            try {
                if (elem != null && elem.Id != ElementId.InvalidElementId && !CollectionUtils.IsNullOrEmptyIList(parametersForRestore)) {
                    foreach (ParameterInfo parInfo in parametersForRestore)
                    {
                        try {
                            if (parInfo != null && parInfo.ParameterInformationForRestore != null) {
                                Parameter parameter = null;
                                if (parInfo.MappedToParameterInfo != null) {
                                    parameter = ParameterInfo.GetParameter(elem, parInfo.MappedToParameterInfo);
                                }
                                else { parameter = ParameterInfo.GetParameter(elem, parInfo); }
                                if (parameter != null) { parInfo.ParameterInformationForRestore.RestoreParameter(elem, parameter); }
                            }
                        } catch { }
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Instance method used by the Parameter constructor: it reads the value as a double,
        /// applies the unit converter and formats it with en-GB, so 1234.5 becomes "1234.5" with a
        /// period even when the current culture would write a comma. A null parameter or any
        /// exception gives an empty string.
        /// </summary>
        string ParameterValueForCloudinMm(Parameter parameter, Func<double, double> converter)
        {
            try {
                if (parameter == null) {
                    return string.Empty;
                }
                double val = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(parameter); ;
                double retVal = converter(val);
                return retVal.ToString(new CultureInfo("en-GB"));
            } catch (Exception) {
                return string.Empty;
            }
        }

        #endregion
    }
}
