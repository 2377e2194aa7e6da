/*
 * Converts an Excel font style into Revit text sizes in feet: the nominal size, the height of one
 * rendered line and the padding above the text. The size is first reduced by how much taller the
 * font's "A" is than Arial's when WPF measures both. A temporary text note type and note are then
 * created in a drafting view, so that Revit's own bounding box gives the line height. All model
 * changes are made in a subtransaction that is rolled back in every case, and results are cached
 * per FontId.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader;
using Autodesk.Revit.DB;

using BrinoNo.Revit.ExcelReader.Servises;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System;
using CoefficientsConstants = BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter.CoefficientsConstants;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class FontStyleExcelToFeetsProvider : IValueProvider<FontStyleExcel, E2RFontRevitSizeInfo>
    {
        private DocumentContainer _docH;
        private IValueProvider<Document, View> _newDraftingViewProvider;
        private IValueProvider<E2RFont, TextNoteType> _newTextNoteTypeProvider;
        /// <summary>
        /// Cache keyed by FontId: the first style seen for an id decides the result for every later
        /// style with that id, even if other properties differ.
        /// </summary>
        private List<Tuple<FontStyleExcel, E2RFontRevitSizeInfo>> _sizeCache = new List<Tuple<FontStyleExcel, E2RFontRevitSizeInfo>>();


        public FontStyleExcelToFeetsProvider(DocumentContainer docH,
                                             IValueProvider<Document, View> newDraftingViewProvider,
                                             IValueProvider<E2RFont, TextNoteType> newTextNoteTypeProvider)
        {
            _docH = docH;
            _newDraftingViewProvider = newDraftingViewProvider;
            _newTextNoteTypeProvider = newTextNoteTypeProvider;
        }
        public E2RFontRevitSizeInfo Provide(FontStyleExcel item)
        {
            try
            {
                var cachedInfo = _sizeCache.Find(x => x.Item1.FontId == item.FontId);
                if (cachedInfo != null) return cachedInfo.Item2;

                var sizeInfo = CalculateSizeInRegardOfArialFont(item);
                _sizeCache.Add(Tuple.Create(item, sizeInfo));
                return sizeInfo;
            }
            catch
            {
                // On any failure, the plain converted size is returned with zero line height and
                // padding. It is not cached, so the next call for that font tries the full
                // measurement again.
                return new E2RFontRevitSizeInfo() { RevitSize = item.FontSize * 0.75 / CoefficientsConstants.koefDPI * 25.4 / 304.8 };
            }
        }


        private E2RFontRevitSizeInfo CalculateSizeInRegardOfArialFont(FontStyleExcel item)
        {
            double offsetByArial = CalculateDifferenceInHeightByArial(item);
            // The glyph height difference is subtracted in FontSize units before conversion;
            // multiplying by 25.4 and dividing by 304.8 (mm per inch, mm per foot) is the
            // inch-to-foot step.
            double originalSize = (item.FontSize - offsetByArial) * 0.75 / CoefficientsConstants.koefDPI * 25.4 / 304.8;
            // A SubTransaction can only start while a transaction is open on the document, so
            // callers must run this inside one.
            using (var t = new SubTransaction(_docH.Doc))
            {
                t.Start();
                try
                {
                    var v = _newDraftingViewProvider.Provide(_docH.Doc);

                    // The type name comes from a fresh GUID with its dashes removed (32 hex
                    // characters), so each measurement gets a distinct type name.
                    var fontType = _newTextNoteTypeProvider.Provide(new E2RFont()
                    {
                        ExcelFontStyle = item,
                        GeneratedName = Guid.NewGuid().ToString().Replace("-", ""),
                        RevitSizeInfo = new E2RFontRevitSizeInfo() { RevitSize = originalSize }
                    });

                    TextNoteOptions noteOptions = new TextNoteOptions()
                    {
                        HorizontalAlignment = HorizontalTextAlignment.Left,
                        TypeId = fontType.Id
                    };
                    XYZ insertPoint = new XYZ(0, 0.5, 0);
                    string textString = "Wqw";
                    TextNote note = TextNote.Create(_docH.Doc, v.Id, insertPoint, textString, noteOptions);
                    // Regeneration comes before the bounding box is read, so that the new note's
                    // geometry is available.
                    _docH.RegenerateDocument();

                    var boundingBox = note.get_BoundingBox(v);
                    // Line height is the box's vertical extent, from Min up to a point at Max.Y
                    // with Z set to 0, less the leader offset that
                    // TextNoteTypeExt.LeaderOffsetSheet2x reports for the type.
                    var oneLineH = boundingBox.Min.DistanceTo(new XYZ(boundingBox.Min.X, boundingBox.Max.Y, 0)) - TextNoteTypeExt.LeaderOffsetSheet2x(fontType);
                    // Padding centres the nominal size within the line; for a 0.010 ft line and a
                    // 0.008 ft size it is 0.001 ft.
                    var padding = oneLineH / 2 - originalSize / 2;

                    return new E2RFontRevitSizeInfo()
                    {
                        OneLineH = oneLineH,
                        RevitSize = originalSize,
                        TopPadding = padding
                    };
                }
                finally
                {
                    // Rollback discards the drafting view, the type and the note whether
                    // measurement succeeded or threw; the returned doubles stay valid.
                    t.RollBack();
                }
            }
        }



        /// <summary>
        /// Returns the height of "A" rendered in the given font minus its height in Arial at the
        /// same size, negative when the font is shorter; any WPF failure yields 0.
        /// </summary>
        private double CalculateDifferenceInHeightByArial(FontStyleExcel font)
        {
            try
            {
                // Создаем форматированные тексты с одинаковыми атрибутами, но разными стилями
                var formattedText1 = new FormattedText("A",
                                                       CultureInfo.CurrentCulture,
                                                       System.Windows.FlowDirection.LeftToRight,
                                                       new Typeface("Arial"),
                                                       font.FontSizeFloat,
                                                       System.Windows.Media.Brushes.Black);

                var formattedText2 = new FormattedText("A", CultureInfo.CurrentCulture,
                                                       System.Windows.FlowDirection.LeftToRight,
                                                       new Typeface(font.FontName),
                                                       font.FontSizeFloat,
                                                       System.Windows.Media.Brushes.Black);

                // Измеряем высоту форматированных текстов
                if (formattedText2.Height > formattedText1.Height)
                {
                    return formattedText2.Height - formattedText1.Height;
                }

                return formattedText2.Height - formattedText1.Height;
            }
            catch
            {
                return 0;
            }
        }


        private FontStyleExcel FormArialFontStyleExcel()
        {
            return new FontStyleExcel("Arial", 10, 10f, false, false, false, "000000");

        }
    }


}
