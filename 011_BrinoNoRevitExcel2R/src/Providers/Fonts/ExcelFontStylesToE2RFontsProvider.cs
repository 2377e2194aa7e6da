/*
 * Builds one E2RFont per Excel font style, in input order and keeping duplicates. Each style is
 * paired with size info from the injected size converter and a name from the injected name
 * provider.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.ExcelReader.Models;
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Providers.Fonts
{
    public class ExcelFontStylesToE2RFontsProvider : IValueProvider<List<FontStyleExcel>, List<E2RFont>>
    {
        private DocumentContainer _docH;
        private IValueProvider<FontStyleExcel, string> _e2rFontNameProvider;
        private IValueProvider<FontStyleExcel, E2RFontRevitSizeInfo> _fontSizeConverter;

        public ExcelFontStylesToE2RFontsProvider(DocumentContainer docH, IValueProvider<FontStyleExcel, E2RFontRevitSizeInfo> fontSizeConverter, IValueProvider<FontStyleExcel, string> e2rFontNameProvider)
        {
            _docH = docH;
            _fontSizeConverter = fontSizeConverter;
            _e2rFontNameProvider = e2rFontNameProvider;
        }

        public List<E2RFont> Provide(List<FontStyleExcel> excelFontStyles)
        {
            List<E2RFont> result = new List<E2RFont>();

            foreach (FontStyleExcel fs in excelFontStyles)
            {
                // A size converter such as FontStyleExcelToFeetsProviderv2 does Revit measuring
                // work, so its caching decides how often repeated styles are measured.
                result.Add(new E2RFont() 
                { 
                    ExcelFontStyle = fs,
                    RevitSizeInfo = _fontSizeConverter.Provide(fs),
                    GeneratedName = _e2rFontNameProvider.Provide(fs)

                });
            }
            return result;
        }
    }
}
