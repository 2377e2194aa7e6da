/*
 * Pairs every distinct font and border style used in the given sheets with a Revit element and
 * collects the pairs in a StylesMappingInfo. For each style, the element id saved under its key in
 * the settings is tried first. If that id does not resolve, an injected provider supplies a new
 * Revit element instead: a text note type for fonts, a line style for borders. The line catalog
 * provider also filters the border types down to those with a known line style. Any exception
 * anywhere discards the whole mapping and returns null.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Excel2R.DTOs;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.Excel2R.Persistance;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Style;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.StylesMapping {
    public class StylesMapInfoProviderForUpdate : IValueProvider<StylesMappingCalculationInfo,Models.StylesMappingInfo> {
        private DocumentContainer _docH;
        private IValueProvider<List<ExcelBorderStyle>, List<E2RLineStyle>> _excelReaderKnownLineStylesProvider;
        private IProvider<List<TextNoteType>> _textNoteTypesProvider;
        private IProvider<List<Element>> _revitLinesStylesProvider;
        private IValueProvider<E2RLineStyle, Element> _lineStyleElementProvider;
        private IValueProvider<E2RFont, TextNoteType> _newTextNoteTypeProvider;
        private IValueProvider<List<FontStyleExcel>, List<E2RFont>> _excelFontStylesToE2RFontsProvider;
        private IValueProvider<TextNoteType, E2RFontRevitSizeInfo> _textNoteSizeInfoProvider;

        public StylesMapInfoProviderForUpdate(DocumentContainer docH, 
            IValueProvider<List<ExcelBorderStyle>,List<E2RLineStyle>> excelReaderKnownLineStylesProvider,
            IProvider<List<TextNoteType>> textNoteTypesProvider,
            IProvider<List<Element>> revitLinesStylesProvider,
            IValueProvider<E2RLineStyle, Element> lineStyleElementProvider,
            IValueProvider<List<FontStyleExcel>, List<E2RFont>> excelFontStylesToE2RFontsProvider,
            IValueProvider<TextNoteType, E2RFontRevitSizeInfo> textNoteSizeInfoProvider,
            IValueProvider<E2RFont, TextNoteType> newTextNoteTypeProvider) {

            _docH = docH;
            _excelReaderKnownLineStylesProvider = excelReaderKnownLineStylesProvider;
            _textNoteTypesProvider = textNoteTypesProvider;
            _revitLinesStylesProvider = revitLinesStylesProvider;
            _lineStyleElementProvider = lineStyleElementProvider;
            _textNoteSizeInfoProvider = textNoteSizeInfoProvider;
            _excelFontStylesToE2RFontsProvider = excelFontStylesToE2RFontsProvider;
            _newTextNoteTypeProvider = newTextNoteTypeProvider;
        }

        public Models.StylesMappingInfo Provide(StylesMappingCalculationInfo item) {
            try {
                Models.StylesMappingInfo resultMappingInfo = new Models.StylesMappingInfo();

                // Settings may be null; the null-conditional lookups below then act as if no
                // mapping had been saved.
                SettingsData Settings = item.V.Settings;
                
                //Generate Fonts Data
                List<FontStyleExcel> fontsInSheet = item.SheetInfos.SelectMany(x => x.SheetFonts).Distinct().ToList();
                // The conversion runs once over the deduplicated fonts of all sheets in the
                // request.
                List<E2RFont> e2rFontsInSheet = _excelFontStylesToE2RFontsProvider.Provide(fontsInSheet);
                foreach (E2RFont fontInSheet in e2rFontsInSheet) {
                    // Saved font mappings are keyed by FontCaption and store the element id as a
                    // string; a value that does not parse as an integer skips straight to
                    // creation.
                    CustomDictionary foundFontMapping = Settings?.FontsMapping?.Find(x => x.Key == fontInSheet.ExcelFontStyle.FontCaption);
                    int foundEggsId = -1;
                    if (foundFontMapping != null && Int32.TryParse(foundFontMapping.Value, out foundEggsId)) {
                        // The cast gives null when the id is missing from the document or points
                        // at something other than a text note type; that font then falls through
                        // to creation.
                        TextNoteType foundTextNoteType = CollectorUtils.GetElement(_docH.Doc, foundEggsId) as TextNoteType;
                        if (foundTextNoteType != null) {
                            fontInSheet.GeneratedName = foundTextNoteType.Name;
                            fontInSheet.FontElement = foundTextNoteType;
                            fontInSheet.FontElementId = foundTextNoteType.Id;
                            // A reused type takes its own size info, not the size computed from
                            // the Excel font.
                            fontInSheet.RevitSizeInfo = _textNoteSizeInfoProvider.Provide(foundTextNoteType);
                        }
                    }

                    // If the creator returns null, reading Id throws, and the catch returns null
                    // for the whole mapping.
                    if (fontInSheet.FontElement == null) {
                        fontInSheet.FontElement = _newTextNoteTypeProvider.Provide(fontInSheet);
                        fontInSheet.FontElementId = fontInSheet.FontElement.Id;
                    }

                    resultMappingInfo.FontsMapping.Add(Tuple.Create(fontInSheet.ExcelFontStyle, fontInSheet));
                }

                //Generate Lines Data
                List<ExcelBorderStyle> linesInSheet = item.SheetInfos.SelectMany(x => x.LineStyles).Distinct().ToList();
                // Only border types with a catalog entry come back, so any other border type in
                // the sheets gets no mapping.
                List<E2RLineStyle> linestylesInSheet = _excelReaderKnownLineStylesProvider.Provide(linesInSheet);
                foreach (E2RLineStyle lineInSheet in linestylesInSheet) {
                    // Line mappings are keyed by the border type's enum name.
                    CustomDictionary foundLineMapping = Settings?.LinesMapping?.Find(x => x.Key == lineInSheet.LineType.ToString());
                    int foundEggsId = -1;
                    if (foundLineMapping != null && Int32.TryParse(foundLineMapping.Value, out foundEggsId)) {
                        // Unlike fonts, the resolved element is not checked for type; any element
                        // at that id is accepted as the line style.
                        Element foundLineStyleType = CollectorUtils.GetElement(_docH.Doc, foundEggsId);
                        if (foundLineStyleType != null) {
                            lineInSheet.StyleElement = foundLineStyleType;
                            lineInSheet.StyleElementId = foundLineStyleType.Id;
                        }
                    }

                    if (lineInSheet.StyleElement == null) {
                        // ExcelReaderLineStyleProvider returns null on failure, and then reading
                        // Id throws and ends in the catch below.
                        lineInSheet.StyleElement = _lineStyleElementProvider.Provide(lineInSheet);
                        lineInSheet.StyleElementId = lineInSheet.StyleElement.Id;
                    }

                    resultMappingInfo.LinesMapping.Add(Tuple.Create(lineInSheet.LineType, lineInSheet));
                }


                return resultMappingInfo;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Wraps each text note type as an E2RFont whose size info holds only its TEXT_SIZE value;
        /// if the provider gives null or an empty list, the result is empty.
        /// </summary>
        private List<E2RFont> CollectTextNoteTypesAsE2RFonts() {
            List<E2RFont> result = new List<E2RFont>();
            List<TextNoteType> textNoteTypes = _textNoteTypesProvider.Provide();
            if(!textNoteTypes.IsNullOrEmptyIList()) {
                foreach(TextNoteType tntInfo in textNoteTypes) {
                    result.Add(new E2RFont() {
                        RevitSizeInfo = new E2RFontRevitSizeInfo() {
                            RevitSize = tntInfo.GetParameterValueAsDoubleNotNullable(BuiltInParameter.TEXT_SIZE),
                        },
                        FontElement = tntInfo,
                        FontElementId = tntInfo.Id
                    });
                }
            }
            return result;
        }
    }
}
