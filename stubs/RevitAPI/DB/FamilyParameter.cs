// Stand-in for Revit's Autodesk.Revit.DB.FamilyParameter: a parameter of a family document, type or instance, maybe driven by a formula.
using System;

namespace Autodesk.Revit.DB
{
    public class FamilyParameter
    {
        private readonly ForgeTypeId _unitTypeId;

        internal FamilyParameter(Definition definition, StorageType storageType, bool isInstance, ElementId id, ForgeTypeId unitTypeId = null)
        {
            Definition = definition;
            StorageType = storageType;
            IsInstance = isInstance;
            Id = id ?? ElementId.InvalidElementId;
            _unitTypeId = unitTypeId ?? new ForgeTypeId();
        }

        public Definition Definition { get; }

        public StorageType StorageType { get; }

        public bool IsInstance { get; internal set; }

        public ElementId Id { get; }

        public bool IsReadOnly { get; internal set; }

        public bool IsShared => Definition is ExternalDefinition;

        public Guid GUID
        {
            get
            {
                if (!(Definition is ExternalDefinition external))
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("The family parameter is not a shared parameter.");
                return external.GUID;
            }
        }

        public string Formula { get; internal set; }

        public bool IsDeterminedByFormula => !string.IsNullOrEmpty(Formula);

        public ForgeTypeId GetUnitTypeId()
        {
            if (_unitTypeId.Empty()) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter has no unit.");
            return _unitTypeId;
        }
    }
}
