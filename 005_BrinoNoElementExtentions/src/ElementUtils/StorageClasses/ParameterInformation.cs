using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils.StorageClasses
{
    /// <summary>
    /// A snapshot of one parameter's value, to be written back later on the same or another element.
    /// </summary>
    public class ParameterInformation
    {
        public ParameterInformation(Parameter parameter)
        {
            Name = parameter.Definition?.Name;
            StorageType = parameter.StorageType;
            HasValue = parameter.HasValue;
            switch (StorageType) {
                case StorageType.String: StringValue = parameter.AsString(); break;
                case StorageType.Double: DoubleValue = parameter.AsDouble(); break;
                case StorageType.Integer: IntegerValue = parameter.AsInteger(); break;
                case StorageType.ElementId: ElementIdValue = parameter.AsElementId(); break;
            }
        }

        public string Name { get; }
        public StorageType StorageType { get; }
        public bool HasValue { get; }
        public string StringValue { get; }
        public double DoubleValue { get; }
        public int IntegerValue { get; }
        public ElementId ElementIdValue { get; }

        /// <summary>
        /// Writes the saved value into the parameter when it is writable and stores the same kind
        /// of value; a saved empty value is not written. Returns whether it was written.
        /// </summary>
        public bool RestoreParameter(Element element, Parameter parameter)
        {
            if (element == null || parameter == null || parameter.IsReadOnly || !HasValue) return false;
            if (parameter.StorageType != StorageType) return false;
            switch (StorageType) {
                case StorageType.String: return parameter.Set(StringValue ?? string.Empty);
                case StorageType.Double: return parameter.Set(DoubleValue);
                case StorageType.Integer: return parameter.Set(IntegerValue);
                case StorageType.ElementId: return parameter.Set(ElementIdValue ?? ElementId.InvalidElementId);
                default: return false;
            }
        }
    }
}
