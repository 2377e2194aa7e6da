/*
 * Converts an Excel font style into Revit text sizes in feet by calibrating against Arial inside
 * Revit. A temporary drafting view gets one note in a reference Arial type and one in the target
 * font's type, both at the same nominal size. The ratio of their bounding-box heights rescales the
 * size, and a third note, in a type at the rescaled size, supplies the line height. Everything
 * happens in a subtransaction that is rolled back in all cases, and results are cached per FontId.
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
using System.Windows;
using System;
using BrinoNo.Geometry;
using CoefficientsConstants = BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter.CoefficientsConstants;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class FontStyleExcelToFeetsProviderv1 : IValueProvider<FontStyleExcel, E2RFontRevitSizeInfo>
    {
        private DocumentContainer _docH;
        private IValueProvider<Document, View> _newDraftingViewProvider;
        private IValueProvider<E2RFont, TextNoteType> _newTextNoteTypeProvider;
        /// <summary>
        /// Keyed by FontId: the first style cached for an id answers for all later styles that
        /// share it.
        /// </summary>
        private List<Tuple<FontStyleExcel, E2RFontRevitSizeInfo>> _sizeCache = new List<Tuple<FontStyleExcel, E2RFontRevitSizeInfo>>();
        public FontStyleExcelToFeetsProviderv1(DocumentContainer docH,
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
                // Fallback on any failure: the uncalibrated size with zero line height and
                // padding, left uncached so that a later call measures again.
                return new E2RFontRevitSizeInfo() { RevitSize = item.FontSize * 0.75 / CoefficientsConstants.koefDPI * 25.4 / 304.8 };
            }
        }


        private E2RFontRevitSizeInfo CalculateSizeInRegardOfArialFont(FontStyleExcel item)
        {
            // Nominal size before calibration; with 25.4 mm per inch and 304.8 mm per foot, the
            // last two factors turn inches into feet.
            double originalSize = item.FontSize * 0.75 / CoefficientsConstants.koefDPI * 25.4 / 304.8;
            // A SubTransaction can only start while a transaction is open on the document.
            using (var t = new SubTransaction(_docH.Doc))
            {
                t.Start();
                try
                {
                    var v = _newDraftingViewProvider.Provide(_docH.Doc);
                    // The reference type uses the fixed Arial style at the target's nominal size,
                    // so only the typeface differs between the two notes.
                    var arialFontType = _newTextNoteTypeProvider.Provide(new E2RFont()
                    {
                        ExcelFontStyle = FormArialFontStyleExcel(),
                        GeneratedName = Guid.NewGuid().ToString().Replace("-", ""),
                        RevitSizeInfo = new E2RFontRevitSizeInfo() { RevitSize = originalSize }
                    });

                    var fontType = _newTextNoteTypeProvider.Provide(new E2RFont()
                    {
                        ExcelFontStyle = item,
                        GeneratedName = Guid.NewGuid().ToString().Replace("-", ""),
                        RevitSizeInfo = new E2RFontRevitSizeInfo() { RevitSize = originalSize }
                    });
                    TextNoteOptions noteOptions2 = new TextNoteOptions()
                    {
                        HorizontalAlignment = HorizontalTextAlignment.Left,
                        TypeId = arialFontType.Id
                    };
                    XYZ insertPoint2 = XYZ.Zero;
                    string textString2 = "Wqw";
                    TextNote note2 = TextNote.Create(_docH.Doc, v.Id, insertPoint2, textString2, noteOptions2);
                    TextNoteOptions noteOptions3 = new TextNoteOptions()
                    {
                        HorizontalAlignment = HorizontalTextAlignment.Left,
                        TypeId = fontType.Id
                    };
                    XYZ insertPoint3 = new XYZ(0, 0.5, 0);
                    string textString3 = "Wqw";
                    TextNote note3 = TextNote.Create(_docH.Doc, v.Id, insertPoint3, textString3, noteOptions3);
                    // Regeneration makes sure both notes have geometry before their bounding boxes
                    // are read.
                    _docH.RegenerateDocument();

                    // Anything these calls add to the document is discarded by the rollback
                    // together with the notes.
                    DrawUtils.DrawLocPointAndBoundig(v, note2);
                    DrawUtils.DrawLocPointAndBoundig(v, note3);

                    var boundingBoxArial = note2.get_BoundingBox(v);
                    var boundingBoxArialMax = boundingBoxArial.Min.DistanceTo(new XYZ(boundingBoxArial.Min.X, boundingBoxArial.Max.Y, 0));


                    var boundingBoxText = note3.get_BoundingBox(v);
                    var boundingBoxValue = boundingBoxText.Min.DistanceTo(new XYZ(boundingBoxText.Min.X, boundingBoxText.Max.Y, 0));
                    // Scales the size so the target font renders as tall as Arial: if Arial
                    // measures 0.020 ft and the target 0.025 ft, the ratio is 1.25 and a 0.010 ft
                    // size becomes 0.008 ft.
                    originalSize = originalSize / (boundingBoxValue / boundingBoxArialMax);

                    // A third type is created at the corrected size, because the earlier target
                    // type still carries the uncorrected size.
                    fontType = _newTextNoteTypeProvider.Provide(new E2RFont()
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
                    XYZ insertPoint = new XYZ(0, 1, 0);
                    string textString = "Wqw";
                    TextNote note = TextNote.Create(_docH.Doc, v.Id, insertPoint, textString, noteOptions);
                    _docH.RegenerateDocument();

                    DrawUtils.DrawLocPointAndBoundig(v, note);
                     // These variables now hold the corrected note's box, not Arial's; its height
                     // becomes the line height.
                     boundingBoxArial = note.get_BoundingBox(v);
                    boundingBoxArialMax = boundingBoxArial.Min.DistanceTo(new XYZ(boundingBoxArial.Min.X, boundingBoxArial.Max.Y, 0));

    
                    var oneLineH = boundingBoxArialMax;
                    // No leader offset is subtracted here, so padding is half the full box height
                    // minus half the size.
                    var padding = boundingBoxArialMax / 2 - originalSize / 2;

                    return new E2RFontRevitSizeInfo()
                    {
                        OneLineH = oneLineH,
                        RevitSize = originalSize,
                        TopPadding = padding
                    };
                }
                finally
                {
                    // Discards the view, the types, the notes and any drawn markers on success or
                    // on exception; only the computed doubles leave the method.
                    t.RollBack();
                }
            }
        }


        /// <summary>
        /// Fixed Arial reference style used for calibration; its arguments never depend on the font
        /// being measured.
        /// </summary>
        private FontStyleExcel FormArialFontStyleExcel()
        {
            return new FontStyleExcel("Arial", 10, 10f, false, false, false, "000000");

        }
    }


}
