namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The member type a configuration entry places (family, type, its unique id and size in
    /// feet) and how it stands.
    /// </summary>
    public class CommonTypeInfoBase
    {
        public CommonTypeInfoBase()
        {
        }

        /// <summary>
        /// A copy of the type and placement of another entry.
        /// </summary>
        public CommonTypeInfoBase(CommonTypeInfoBase other)
        {
            if (other == null) return;
            TypeName = other.TypeName;
            TypeFamilyName = other.TypeFamilyName;
            TypeUID = other.TypeUID;
            Width = other.Width;
            Depth = other.Depth;
            Rotate180 = other.Rotate180;
            UseCoreData = other.UseCoreData;
            GroupName = other.GroupName;
        }

        public string TypeName { get; set; }

        public string TypeFamilyName { get; set; }

        public string TypeUID { get; set; }

        public double Width { get; set; }

        public double Depth { get; set; }

        public bool Rotate180 { get; set; }

        /// <summary>
        /// The depth comes from the framed layer rather than from the type.
        /// </summary>
        public bool UseCoreData { get; set; }

        public string GroupName { get; set; }
    }
}
