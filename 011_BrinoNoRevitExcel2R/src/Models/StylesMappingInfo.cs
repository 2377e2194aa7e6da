/*
 * Result of style mapping: Excel font styles paired with Revit fonts, Excel border styles paired
 * with line styles, and the chosen table font; both lists start empty, never null.
 */
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Style;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BrinoNo.Revit.Excel2R.Models
{
    public class StylesMappingInfo
    {
        public List<Tuple<FontStyleExcel, E2RFont>> FontsMapping { get; set; } = new List<Tuple<FontStyleExcel, E2RFont>>();
        public List<Tuple<ExcelBorderStyle, E2RLineStyle>> LinesMapping { get; set; } = new List<Tuple<ExcelBorderStyle, E2RLineStyle>>();
        public FontFamily SelectedFont;
        public FontSource TableFontSource;
    }
}
