/*
 * Pairs an Excel font style with the Revit text note type that renders it, plus the computed Revit
 * size, line height and top padding for that font.
 */
using BrinoNo.Revit.ExcelReader.Models;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace BrinoNo.Revit.Excel2R.Models
{
    public class E2RFont
    {
        public FontStyleExcel ExcelFontStyle { get; set; }
        public string GeneratedName { get; set; }
        /// <summary>
        /// Shows a localized create-new label while no type is assigned.
        /// </summary>
        public string NameInRevit => FontElement!=null?FontElement.Name: Localization.GetString("combo_CreateNew") ;
        public ElementId FontElementId { get; set; }
        public TextNoteType FontElement{get;set;}
        public E2RFontRevitSizeInfo RevitSizeInfo { get; set; }
    }

    public class E2RFontRevitSizeInfo
    {
        public double RevitSize { get; set; }
        public double OneLineH { get; set; }
        public double TopPadding { get; set; }
    }

}
