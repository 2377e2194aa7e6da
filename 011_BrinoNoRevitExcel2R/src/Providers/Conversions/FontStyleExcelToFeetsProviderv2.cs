/*
 * Converts an Excel font style into Revit text sizing by measuring trial text in a temporary
 * drafting view. It derives a nominal size in feet from the Excel size and creates trial notes in
 * a 10 pt Arial reference type and in the requested font. These are regenerated and their
 * bounding-box heights compared, and the size is scaled so the requested font renders about as
 * tall as Arial. A third note in the corrected type gives the single-line height and top padding,
 * and then the subtransaction is rolled back. Results are cached per FontId.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Geometry;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Servises;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Providers.Conversions
{
    public class FontStyleExcelToFeetsProviderv2 : IValueProvider<FontStyleExcel, E2RFontRevitSizeInfo>
    {
        private DocumentContainer _docH;
        private IValueProvider<Document, View> _newDraftingViewProvider;
        private IValueProvider<E2RFont, TextNoteType> _newTextNoteTypeProvider;
        /// <summary>
        /// Cache of computed results, searched by FontId in Provide; entries are never removed, and
        /// the first entry for a FontId wins.
        /// </summary>
        private List<Tuple<FontStyleExcel, E2RFontRevitSizeInfo>> _sizeCache = new List<Tuple<FontStyleExcel, E2RFontRevitSizeInfo>>();

        public FontStyleExcelToFeetsProviderv2(DocumentContainer docH, IValueProvider<Document, View> newDraftingViewProvider, IValueProvider<E2RFont, TextNoteType> newTextNoteTypeProvider)
        {
            _docH = docH;
            _newDraftingViewProvider = newDraftingViewProvider;
            _newTextNoteTypeProvider = newTextNoteTypeProvider;
        }

        /// <summary>
        /// Returns the cached result for the FontId, or else measures it and caches it. Any
        /// exception is swallowed and yields a fallback that holds only the nominal RevitSize.
        /// Fallbacks are not cached, so the next call for that FontId measures again.
        /// </summary>
        public E2RFontRevitSizeInfo Provide(FontStyleExcel item)
        {
            try
            {
                var cahced = _sizeCache.Find(x => x.Item1.FontId == item.FontId);

                if (cahced != null)
                {
                    return cahced.Item2;
                }
                else
                {
                    var newE2RFontRevitSizeInfo = CalculateSizeInRegardOfArialFont(item);
                    _sizeCache.Add(Tuple.Create(item, newE2RFontRevitSizeInfo));
                    return newE2RFontRevitSizeInfo;
                }
            }
            catch { }

            return new E2RFontRevitSizeInfo()
            {
                RevitSize = item.FontSize * 0.75 / ExcelSizeConverter.CoefficientsConstants.koefDPI * 25.4 / 304.8
            };
        }

        private E2RFontRevitSizeInfo CalculateSizeInRegardOfArialFont(FontStyleExcel item)
        {
            // Nominal size is FontSize times 0.75, divided by koefDPI, times 25.4 mm per inch,
            // divided by 304.8 mm per foot. It is used both for the Arial reference type and as
            // the starting size of the requested font.
            double revitSize = item.FontSize * 0.75 / ExcelSizeConverter.CoefficientsConstants.koefDPI * 25.4 / 304.8; 
           

            // A Revit SubTransaction needs an enclosing open transaction, so the caller must have
            // one running; the subtransaction lets everything made here be undone.
            using (SubTransaction t = new SubTransaction(_docH.Doc))
            {
                t.Start();
                try
                {
                    var draftingView = _newDraftingViewProvider.Provide(_docH.Doc);

                    var arialFontStyle = FormArialFontStyleExcel();

                    // A fresh GUID-based name keeps NewTextNoteTypeProvider from matching an
                    // existing type by name, so it duplicates a new one.
                    var arialTType = _newTextNoteTypeProvider.Provide(new E2RFont() 
                    { 
                        ExcelFontStyle = arialFontStyle,
                        GeneratedName = Guid.NewGuid().ToString().Replace("-", ""),
                        RevitSizeInfo = new E2RFontRevitSizeInfo() { RevitSize = revitSize }
                    });

                    var newTType = _newTextNoteTypeProvider.Provide(new E2RFont() 
                    { 
                        ExcelFontStyle = item,
                        GeneratedName = Guid.NewGuid().ToString().Replace("-", ""),
                        RevitSizeInfo = new E2RFontRevitSizeInfo() { RevitSize = revitSize }
                    });


                    //1) Створення пробного тексту Арільна-з вирахованим  кеглем
                    TextNoteOptions opts = new TextNoteOptions();
                    opts.HorizontalAlignment = HorizontalTextAlignment.Left;
                    opts.TypeId = arialTType.Id;
                    TextNote firstTrivialNewTextNote = TextNote.Create(_docH.Doc, draftingView.Id, XYZ.Zero, "Wqw", opts);


                    //2) Створення пробного тексту Нового значення Кеглю (тільки створили, не перегенеровували Аторевіт базу, перегенеруємп тоді, коли виміряємо розмір тексту)
                    TextNoteOptions opts1 = new TextNoteOptions();
                    opts1.HorizontalAlignment = HorizontalTextAlignment.Left;
                    opts1.TypeId = newTType.Id;
                    TextNote lastOnlyNewTextNote = TextNote.Create(_docH.Doc, draftingView.Id, new XYZ(0, 0.5, 0), "Wqw", opts1);


                    // Regeneration is needed before get_BoundingBox reports the notes' real
                    // extents.
                    _docH.RegenerateDocument();
                    DrawUtils.DrawLocPointAndBoundig(draftingView, firstTrivialNewTextNote);
                    DrawUtils.DrawLocPointAndBoundig(draftingView, lastOnlyNewTextNote);


                    //4) Заміряли розмірр вирахуваної кеглю в Арюіні і його висоту.
                    var textBB = firstTrivialNewTextNote.get_BoundingBox(draftingView);
                    // Height is the distance from Min to the point at Max.Y straight above it.
                    double arialNoteH = textBB.Min.DistanceTo(new XYZ(textBB.Min.X, textBB.Max.Y, 0));


                    //5) Заміряли розмірр ХОтчооооо кеглю в  кеглі з Екселя і його висоту.
                    textBB = lastOnlyNewTextNote.get_BoundingBox(draftingView);
                    double noteH = textBB.Min.DistanceTo(new XYZ(textBB.Min.X, textBB.Max.Y, 0));


                    //6) Вирахували коефіцієнт, на який треба домножити кегль, щоб очікуваний розмір висоти теоркту був біля арульного і створили  кеглю
                    revitSize /= noteH / arialNoteH;

                    //9) Створили тип тексту з виправленим кеглем
                    var lastTType = _newTextNoteTypeProvider.Provide(new E2RFont()
                    {
                        ExcelFontStyle = item,
                        GeneratedName = Guid.NewGuid().ToString().Replace("-", ""),
                        RevitSizeInfo = new E2RFontRevitSizeInfo() { RevitSize = revitSize }
                    });


                    //10) Поставили відфільтрований кеегль в тонювку і заміряли відступи..

                    TextNoteOptions opts2 = new TextNoteOptions();
                    opts2.HorizontalAlignment = HorizontalTextAlignment.Left;
                    opts2.TypeId = lastTType.Id;
                    TextNote actualTextNote = TextNote.Create(_docH.Doc, draftingView.Id, new XYZ(0, 1, 0), "Wqw", opts2);

                    _docH.RegenerateDocument();
                    DrawUtils.DrawLocPointAndBoundig(draftingView, actualTextNote);

                    //8) Заміряли розмірр вирахуваного Актулаьного кеглю у Ревіт в Арюиякльному  кеглі з Екселя і його висоту
                    textBB = actualTextNote.get_BoundingBox(draftingView);
                    double actualNoteOneLineH = textBB.Min.DistanceTo(new XYZ(textBB.Min.X, textBB.Max.Y, 0));

                    // Half the gap between line height and corrected size, e.g. (0.012 − 0.008) /
                    // 2 = 0.002 ft.
                    double topPadding = actualNoteOneLineH / 2 - revitSize / 2;

                    return new E2RFontRevitSizeInfo()
                    {
                        OneLineH = actualNoteOneLineH,
                        RevitSize = revitSize,
                        TopPadding = topPadding
                    };
                }
                finally
                {
                    // The rollback discards the view, the three types and the notes even when
                    // measuring throws; the returned values are already computed.
                    t.RollBack();
                }
            }
        }

        /// <summary>
        /// Arial reference style for the comparison; its six-character colour string makes
        /// ConvertToRevitColorCode return 0.
        /// </summary>
        private FontStyleExcel FormArialFontStyleExcel()
        {
            //Arial, 10pt, удалить цвет
            return new FontStyleExcel(
                    "Arial",
                    10,
                    10,
                    false,
                    false,
                    false,
                    "000000");
        }
    }
}
