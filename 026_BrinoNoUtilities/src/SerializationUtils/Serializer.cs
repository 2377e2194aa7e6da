/*
 * Wraps XmlSerializer to convert objects to and from XML strings or files. CloneObjectByXml chains
 * the two string forms to produce an independent copy.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BrinoNo.Utilities.SerializationUtils
{
    public static class Serializer
    {
        public static string SerializeXml(this object objectToSerialize)
        {
            // The object's runtime type is used, not the declared one; a null object throws here.
            XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());
            using (StringWriter writer = new StringWriter())
            {
                // StringWriter reports UTF-16, so the returned text's XML declaration names
                // utf-16.
                serializer.Serialize(writer, objectToSerialize);
                return writer.ToString();
            }
        }

        public static void SerializeXml(object objectToSerialize, string fullFileName)
        {
            XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());
            // The second argument false replaces any existing file instead of appending to it.
            using (StreamWriter writer = new StreamWriter(fullFileName, false, Encoding.UTF8))
            {
                serializer.Serialize(writer, objectToSerialize);
            }
        }

        public static object DeserializeXml(Type type, string fullFileName, bool catchExceptions, bool useCanDeserializeToCheck = false)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);
                using (XmlReader reader = XmlReader.Create(fullFileName))
                {
                    // CanDeserialize checks whether the root element matches the type; if it does
                    // not, null is returned without an exception.
                    if (useCanDeserializeToCheck && !serializer.CanDeserialize(reader))
                        return null;
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception) when (catchExceptions)
            {
                // Reached only when catchExceptions is true; otherwise any read or format error
                // propagates to the caller.
                return null;
            }
        }

        public static object DeserializeXml(string xml, Type type, bool catchExceptions)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);
                using (StringReader reader = new StringReader(xml))
                {
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception) when (catchExceptions)
            {
                return null;
            }
        }

        public static T CloneObjectByXml<T>(T objectToClone)
        {
            // Exceptions are not caught here. The copy carries only the state that XmlSerializer
            // writes, which is public read-write members.
            return (T)DeserializeXml(objectToClone.SerializeXml(), typeof(T), false);
        }
    }
}
