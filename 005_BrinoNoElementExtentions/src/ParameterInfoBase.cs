/*
 * Carries what identifies and classifies a parameter as plain settable values, so it can be passed
 * around without holding a Revit Parameter. Only the group and data type setters do any work,
 * turning null into an empty ForgeTypeId.
 */
using System;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementExtentions
{
    /// <summary>
    /// Describes a parameter without holding it: its name, built-in id, element id, data type,
    /// group and shared-parameter origin. -1 stands for "no built-in parameter" and "no id".
    /// </summary>
    [Serializable]
    public class ParameterInfoBase
    {
        protected int _parameterId = -1;
        private BuiltInParameter _builtinParam = BuiltInParameter.INVALID;
        private StorageType _storageType = StorageType.None;
        private ForgeTypeId _parameterGroup = new ForgeTypeId();
        private ForgeTypeId _parameterType = new ForgeTypeId();

        public string Name { get; set; }
        public BuiltInParameter BuiltinParam { get => _builtinParam; set => _builtinParam = value; }
        /// <summary>
        /// Worked out from BuiltinParam rather than stored, so setting BuiltinParam back to INVALID
        /// makes this false again.
        /// </summary>
        public bool IsBuiltinParameter => _builtinParam != BuiltInParameter.INVALID;
        public bool Instance { get; set; }
        public string mlCode { get; set; }
        /// <summary>
        /// A null assignment becomes an empty ForgeTypeId, so readers never get null here;
        /// ParameterType keeps the same rule.
        /// </summary>
        public ForgeTypeId ParameterGroup { get => _parameterGroup; set => _parameterGroup = value ?? new ForgeTypeId(); }
        public int ParameterId { get => _parameterId; set => _parameterId = value; }
        public ForgeTypeId ParameterType { get => _parameterType; set => _parameterType = value ?? new ForgeTypeId(); }
        public StorageType StorageType { get => _storageType; set => _storageType = value; }
        public string SharedGUID { get; set; }
        public string SharedGroupOwner { get; set; }
        public string SharedParametersFilePath { get; set; }
    }
}
