// Stand-in for Revit's Autodesk.Revit.DB.InternalDefinition: the definition of a built-in or project parameter.
namespace Autodesk.Revit.DB
{
    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, BuiltInParameter builtInParameter, ForgeTypeId dataType, ForgeTypeId groupTypeId)
            : this(name, builtInParameter, new ElementId(builtInParameter), dataType, groupTypeId) { }

        internal InternalDefinition(string name, BuiltInParameter builtInParameter, ElementId id, ForgeTypeId dataType, ForgeTypeId groupTypeId)
            : base(name, dataType, groupTypeId)
        {
            BuiltInParameter = builtInParameter;
            Id = id ?? ElementId.InvalidElementId;
            // Here the first name given to a built-in id becomes its LabelUtils label, while Revit
            // keeps its own labels.
            LabelUtils.RegisterLabel(builtInParameter, name);
        }

        public BuiltInParameter BuiltInParameter { get; }

        public ElementId Id { get; }

        public bool Visible { get; internal set; } = true;
    }
}
