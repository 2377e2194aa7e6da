/*
 * Converts the Excel font size into a side padding in feet: a linear formula in millimetres,
 * divided by 304.8 mm per foot.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader.Models;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class FontSidePaddingInFtProvider : IValueProvider<FontStyleExcel, double>
    {
        public double Provide(FontStyleExcel font)
        {
            var res = (0.0756 * font.FontSize + 0.06) / 304.8;
            return res;
        }
    }
}
