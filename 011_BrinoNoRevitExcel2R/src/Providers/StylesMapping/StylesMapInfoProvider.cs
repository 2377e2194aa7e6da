using BrinoNo.CollectionExtensions;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Style;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.StylesMapping {
    /// <summary>
    /// Builds the font and line mappings for new tables: every Excel font gets its generated
    /// "E2R" text type and every border style its "E2R" line style, found by name or created.
    /// With the Revit font source every text type uses the selected font family; with the mapping
    /// source the types the user picked are kept.
    /// </summary>
    public class StylesMapInfoProvider : IValueProvider<StylesMappingCalculationInfo, Models.StylesMappingInfo> {
        private DocumentContainer _docH;
        private IValueProvider<List<ExcelBorderStyle>, List<E2RLineStyle>> _excelReaderKnownLineStylesProvider;
        private IValueProvider<E2RLineStyle, Element> _lineStyleElementProvider;
        private IValueProvider<E2RFont, TextNoteType> _newTextNoteTypeProvider;
        private IValueProvider<List<FontStyleExcel>, List<E2RFont>> _excelFontStylesToE2RFontsProvider;

        public FontSource TableFontSource { get; set; } = FontSource.Excel;
        public FontFamily SelectedFont { get; set; }

        /// <summary>
        /// Types picked in the mapping dialog, by font caption and by border style; used only with
        /// the mapping source.
        /// </summary>
        public Dictionary<string, TextNoteType> MappedFonts { get; set; } = new Dictionary<string, TextNoteType>();
        public Dictionary<ExcelBorderStyle, Element> MappedLines { get; set; } = new Dictionary<ExcelBorderStyle, Element>();

        public StylesMapInfoProvider(DocumentContainer docH,
            IValueProvider<List<ExcelBorderStyle>, List<E2RLineStyle>> excelReaderKnownLineStylesProvider,
            IValueProvider<E2RLineStyle, Element> lineStyleElementProvider,
            IValueProvider<List<FontStyleExcel>, List<E2RFont>> excelFontStylesToE2RFontsProvider,
            IValueProvider<E2RFont, TextNoteType> newTextNoteTypeProvider) {
            _docH = docH;
            _excelReaderKnownLineStylesProvider = excelReaderKnownLineStylesProvider;
            _lineStyleElementProvider = lineStyleElementProvider;
            _excelFontStylesToE2RFontsProvider = excelFontStylesToE2RFontsProvider;
            _newTextNoteTypeProvider = newTextNoteTypeProvider;
        }

        /// <summary>
        /// The fonts and border styles of the sheets without any Revit type yet.
        /// </summary>
        public Tuple<List<E2RFont>, List<E2RLineStyle>> ProvideUnmapped(List<Models.SheetAnalyzer.ESheetInfo> sheetInfos) {
            List<FontStyleExcel> fontsInSheets = sheetInfos.SelectMany(x => x.SheetFonts).DistinctByExt(x => x.FontCaption).ToList();
            if (TableFontSource == FontSource.Revit && SelectedFont != null) {
                fontsInSheets.ForEach(x => x.AssignedName = SelectedFont.Name);
            }
            List<E2RFont> fonts = _excelFontStylesToE2RFontsProvider.Provide(fontsInSheets);
            List<ExcelBorderStyle> linesInSheets = sheetInfos.SelectMany(x => x.LineStyles).Distinct().ToList();
            List<E2RLineStyle> lines = _excelReaderKnownLineStylesProvider.Provide(linesInSheets);
            return Tuple.Create(fonts, lines);
        }

        /// <summary>
        /// Returns null if a type or line style cannot be found or made, so no table is drawn with
        /// a partial mapping. Needs an open transaction.
        /// </summary>
        public Models.StylesMappingInfo Provide(StylesMappingCalculationInfo item) {
            try {
                var result = new Models.StylesMappingInfo() { SelectedFont = SelectedFont, TableFontSource = TableFontSource };
                var unmapped = ProvideUnmapped(item.SheetInfos);

                foreach (E2RFont font in unmapped.Item1) {
                    if (TableFontSource == FontSource.Mapping && MappedFonts != null
                        && MappedFonts.TryGetValue(font.ExcelFontStyle.FontCaption, out TextNoteType mapped) && mapped != null) {
                        font.FontElement = mapped;
                        font.GeneratedName = mapped.Name;
                    } else {
                        font.FontElement = _newTextNoteTypeProvider.Provide(font);
                    }
                    font.FontElementId = font.FontElement.Id;
                    result.FontsMapping.Add(Tuple.Create(font.ExcelFontStyle, font));
                }

                foreach (E2RLineStyle line in unmapped.Item2) {
                    if (TableFontSource == FontSource.Mapping && MappedLines != null
                        && MappedLines.TryGetValue(line.LineType, out Element mapped) && mapped != null) {
                        line.StyleElement = mapped;
                    } else {
                        line.StyleElement = _lineStyleElementProvider.Provide(line);
                    }
                    line.StyleElementId = line.StyleElement.Id;
                    result.LinesMapping.Add(Tuple.Create(line.LineType, line));
                }

                return result;
            } catch {
                return null;
            }
        }
    }
}
