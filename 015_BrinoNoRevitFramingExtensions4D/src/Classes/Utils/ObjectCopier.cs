using BrinoNo.Utilities.SerializationUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ObjectCopier
    {
        /// <summary>
        /// A deep copy made through XML; null for null.
        /// </summary>
        public static T CloneXML<T>(T source) where T : class
        {
            return source == null ? null : Serializer.DeserializeXml(source.SerializeXml(), source.GetType(), false) as T;
        }
    }
}
