// Stand-in for Revit's Autodesk.Revit.DB.Definition: the name, data type and group of a parameter.
namespace Autodesk.Revit.DB
{
    public abstract class Definition
    {
        private ForgeTypeId _dataType;
        private ForgeTypeId _groupTypeId;

        internal Definition(string name, ForgeTypeId dataType, ForgeTypeId groupTypeId)
        {
            Name = name;
            _dataType = dataType ?? new ForgeTypeId();
            _groupTypeId = groupTypeId ?? new ForgeTypeId();
        }

        public string Name { get; internal set; }

        public ForgeTypeId GetDataType() => _dataType;

        public ForgeTypeId GetGroupTypeId() => _groupTypeId;

        internal void SetGroupTypeIdInternal(ForgeTypeId groupTypeId) { _groupTypeId = groupTypeId ?? new ForgeTypeId(); }
    }
}
