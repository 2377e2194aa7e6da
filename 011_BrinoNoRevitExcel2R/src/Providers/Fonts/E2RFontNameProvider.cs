/*
 * Builds the display name of a Revit text type from an Excel font style. The size comes from the
 * injected size converter and is written in millimetres for a metric document, or in imperial form
 * followed by the point size otherwise. The actual font name and any bold, italic or underline
 * words follow, and a colour name is added last when the fore colour turns into a Revit colour. A
 * single document container supplies the unit system and is used for the metric conversion.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.ColorUtilities;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.Providers.ColorNameProvider;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter;
using BrinoNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using System;

namespace BrinoNo.Revit.Excel2R.Providers.Fonts {
    public class E2RFontNameProvider : IValueProvider<FontStyleExcel, String> {
        private DocumentContainer _docH;
        private IValueProvider<FontStyleExcel, E2RFontRevitSizeInfo> _fontSizeConverter;
        private IValueProvider<Color, String> _colorNameProvider;

        public E2RFontNameProvider(DocumentContainer docH, IValueProvider<FontStyleExcel, E2RFontRevitSizeInfo> fontSizeConverter) {
            _docH = docH;
            _fontSizeConverter = fontSizeConverter;
            _colorNameProvider = new RevitColorNameProvider();
        }

        public String Provide(FontStyleExcel excelFontStyle) {
            Double fpt = excelFontStyle.FontSize;
            // The converted size drives both unit branches; the Excel point size is only echoed
            // into the imperial name.
            Double fsizeInches = _fontSizeConverter.Provide(excelFontStyle).RevitSize;
            String fName = String.Empty;
            String FName = excelFontStyle.ActualName;
            String FStyle = String.Empty;
            // Each set flag adds a leading space, so FStyle is either empty or starts with a
            // space; with Bold and Italic set it becomes a space, the bold word, a space and the
            // italic word.
            if(excelFontStyle.Bold) {
                FStyle += " " + ExcelReader.ExcekReaderConstants.Fstyle_Bold;
            }
            if(excelFontStyle.Italic) {
                FStyle += " " + ExcelReader.ExcekReaderConstants.Fstyle_Italic;
            }
            if(excelFontStyle.Underline) {
                FStyle += " " + ExcelReader.ExcekReaderConstants.Fstyle_Underline;
            }

            if(_docH.Doc.DisplayUnitSystem == DisplayUnit.METRIC) {
                // Millimetres at 0.1 accuracy, so the metric part of the name is rounded to one
                // decimal place.
                FormatOptions frmt = new FormatOptions(UnitTypeId.Millimeters);
                frmt.Accuracy = 0.1;
                string fsizemm = MyUnit.ConvertLengthFromApiToVisibleStringValue(fsizeInches, _docH.Doc, new Units(UnitSystem.Metric),
                    false, frmt);
                fName = $"E2R {fsizemm}mm {FName}{FStyle}";
            } else {
                // 304.8 is the number of millimetres in a foot; the scaled value is what
                // MakeSizeImperial receives.
                string fsize = TextSizeUtils.MakeSizeImperial(fsizeInches * 304.8);
                fName = $"E2R {fsize} ({fpt.ToString()}pt) {FName} {FStyle}";
            }

            // An empty fore colour adds no colour suffix, and so does a colour string that
            // GenerateRevitColor turns into null.
            if(excelFontStyle.ForeColor != "") {
                Color fclr = RevitColorUtils.GenerateRevitColor(excelFontStyle.ForeColor);
                if(fclr != null) {
                    fName += " " + _colorNameProvider.Provide(fclr);
                }
            }

            return fName;
        }
    }
}
