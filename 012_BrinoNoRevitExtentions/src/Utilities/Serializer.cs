namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// XML text of objects stored in the model (parameters, extensible storage).
    /// </summary>
    public static class Serializer
    {
        public static string SerializeXml(object objectToSerialize)
        {
            return BrinoNo.Utilities.SerializationUtils.Serializer.SerializeXml(objectToSerialize);
        }

        public static void SerializeXml(object objectToSerialize, string fullFileName)
        {
            BrinoNo.Utilities.SerializationUtils.Serializer.SerializeXml(objectToSerialize, fullFileName);
        }
    }
}
