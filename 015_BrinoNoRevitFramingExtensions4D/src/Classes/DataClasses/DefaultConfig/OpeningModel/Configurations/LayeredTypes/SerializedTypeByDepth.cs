/*
 * Converts a saved member type to and from CommonTypeInfoBase, carrying the flip and the depth
 * source along with the size.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A saved member type whose depth may come from the framed layer instead of the type.
    /// </summary>
    public class SerializedTypeByDepth : SerializedType
    {
        public SerializedTypeByDepth()
        {
        }

        /// <summary>
        /// UseCoreData becomes IsDepthDefinedByExternalSources, and GroupName is not kept; a null
        /// entry leaves an empty type.
        /// </summary>
        public SerializedTypeByDepth(CommonTypeInfoBase type)
        {
            if (type == null) return;
            TypeName = type.TypeName;
            TypeFamilyName = type.TypeFamilyName;
            TypeUID = type.TypeUID;
            Width = type.Width;
            Depth = type.Depth;
            Rotate180 = type.Rotate180;
            IsDepthDefinedByExternalSources = type.UseCoreData;
        }

        /// <summary>
        /// Copies by a round trip through ToCommonTypeInfoBase; a null source gives null there and
        /// so an empty copy.
        /// </summary>
        public SerializedTypeByDepth(SerializedTypeByDepth type) : this(type?.ToCommonTypeInfoBase())
        {
        }

        public bool Rotate180 { get; set; }

        public bool IsDepthDefinedByExternalSources { get; set; }

        /// <summary>
        /// The result has no GroupName, since this type keeps none.
        /// </summary>
        public CommonTypeInfoBase ToCommonTypeInfoBase()
        {
            return new CommonTypeInfoBase
            {
                TypeName = TypeName,
                TypeFamilyName = TypeFamilyName,
                TypeUID = TypeUID,
                Width = Width,
                Depth = Depth,
                Rotate180 = Rotate180,
                UseCoreData = IsDepthDefinedByExternalSources
            };
        }
    }
}
