using BrinoNo.Revit.ExcelReader.Style.Dxf;

namespace BrinoNo.Revit.ExcelReader.ConditionalFormatting.Contracts
{
    /// <summary>
    /// One conditional formatting rule of a sheet. A lower Priority is applied first.
    /// </summary>
    public interface IExcelConditionalFormattingRule
    {
        EReaderAddress Address { get; }

        int Priority { get; }

        ExcelDxfStyleConditionalFormatting Style { get; }
    }
}
