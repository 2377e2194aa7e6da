namespace BrinoNo.Revit.Excel2R.DTOs
{
    /// <summary>
    /// One stored key and value, e.g. a font caption and the id of the text type it was drawn with.
    /// </summary>
    public class CustomDictionary
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
