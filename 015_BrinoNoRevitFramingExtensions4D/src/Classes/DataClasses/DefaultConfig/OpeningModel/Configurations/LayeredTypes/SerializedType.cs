using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A type of the document as a configuration keeps it: its names and unique id.
    /// </summary>
    public class SerializedType
    {
        public SerializedType()
        {
        }

        public SerializedType(ElementType type)
        {
            TypeName = type.Name;
            TypeFamilyName = type.FamilyName;
            TypeUID = type.UniqueId;
        }

        public string TypeName { get; set; }

        public string TypeFamilyName { get; set; }

        public string TypeUID { get; set; }

        public double Width { get; set; }

        public double Depth { get; set; }
    }
}
