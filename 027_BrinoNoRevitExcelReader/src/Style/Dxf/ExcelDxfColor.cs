using System.Drawing;

namespace BrinoNo.Revit.ExcelReader.Style.Dxf
{
    public class ExcelDxfColor
    {
        internal ExcelDxfColor(OfficeOpenXml.Style.Dxf.ExcelDxfColor color)
        {
            Color = color?.Color;
        }

        /// <summary>
        /// Null when the rule sets no colour of its own.
        /// </summary>
        public Color? Color { get; }
    }
}
