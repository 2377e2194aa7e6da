namespace BrinoNo.Revit.ExcelReader.ConditionalFormatting
{
    /// <summary>
    /// The conditional formatting as seen from one range: the sheet whose rules may cover it.
    /// </summary>
    public class RangeConditionalFormatting
    {
        internal RangeConditionalFormatting(EReaderWsheet worksheet)
        {
            Worksheet = worksheet;
        }

        public EReaderWsheet Worksheet { get; }
    }
}
