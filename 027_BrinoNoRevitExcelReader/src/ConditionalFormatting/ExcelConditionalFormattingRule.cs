using BrinoNo.Revit.ExcelReader.ConditionalFormatting.Contracts;
using BrinoNo.Revit.ExcelReader.Style.Dxf;

namespace BrinoNo.Revit.ExcelReader.ConditionalFormatting
{
    public class ExcelConditionalFormattingRule : IExcelConditionalFormattingRule
    {
        internal ExcelConditionalFormattingRule(OfficeOpenXml.ConditionalFormatting.Contracts.IExcelConditionalFormattingRule rule)
        {
            // Address is always built, even from a null address, whereas a missing Style stays
            // null.
            Address = new EReaderAddress(rule.Address?.Address);
            Priority = rule.Priority;
            Style = rule.Style == null ? null : new ExcelDxfStyleConditionalFormatting(rule.Style);
        }

        public EReaderAddress Address { get; }

        public int Priority { get; }

        public ExcelDxfStyleConditionalFormatting Style { get; }
    }
}
