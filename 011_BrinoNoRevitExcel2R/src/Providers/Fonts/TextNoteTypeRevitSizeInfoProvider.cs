/*
 * Measures how an existing text note type renders. A trial note in a new drafting view is
 * regenerated, and its bounding-box height gives the single-line height. Top padding is then
 * derived from that height and the type's TEXT_SIZE. Results are cached per UniqueId, and all
 * trial elements are rolled back.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.Excel2R.Models;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Providers.Fonts
{
    public class TextNoteTypeRevitSizeInfoProvider : IValueProvider<TextNoteType, E2RFontRevitSizeInfo>
    {
        private DocumentContainer _docH;
        private IValueProvider<Document, View> _newDraftingViewProvider;
        /// <summary>
        /// Cache keyed by the type's UniqueId; entries are never removed, so a later size change on
        /// the same type is not measured again.
        /// </summary>
        private List<Tuple<string, E2RFontRevitSizeInfo>> _sizeCache = new List<Tuple<string, E2RFontRevitSizeInfo>>();

        public TextNoteTypeRevitSizeInfoProvider(DocumentContainer docH, IValueProvider<Document, View> newDraftingViewProvider)
        {
            _docH = docH;
            _newDraftingViewProvider = newDraftingViewProvider;
        }

        /// <summary>
        /// Any failure, such as having no open transaction for the subtransaction, yields null and
        /// is not cached, so the next call tries again.
        /// </summary>
        public E2RFontRevitSizeInfo Provide(TextNoteType item)
        {
            try
            {
                var cahced = _sizeCache.Find(x => x.Item1 == item.UniqueId);

                if (cahced != null)
                {
                    return cahced.Item2;
                }
                else
                {
                    var newE2RFontRevitSizeInfo = CalculateSizeInRegardOfArialFont(item);
                    _sizeCache.Add(Tuple.Create(item.UniqueId, newE2RFontRevitSizeInfo));
                    return newE2RFontRevitSizeInfo;
                }

            }
            catch { }

            return null;
        }

        private E2RFontRevitSizeInfo CalculateSizeInRegardOfArialFont(TextNoteType item)
        {
            using (SubTransaction t = new SubTransaction(_docH.Doc))
            {
                t.Start();
                try
                {
                    double revitSize = item.GetParameterValueAsDoubleNotNullable(BuiltInParameter.TEXT_SIZE);

                    var draftingView = _newDraftingViewProvider.Provide(_docH.Doc);


                    TextNoteOptions opts = new TextNoteOptions();
                    opts.HorizontalAlignment = HorizontalTextAlignment.Left;
                    opts.TypeId = item.Id;
                    TextNote newTextNote = TextNote.Create(_docH.Doc, draftingView.Id, new XYZ(0, 0.5, 0), "Wqw", opts);

                    _docH.RegenerateDocument();

                    var textBB = newTextNote.get_BoundingBox(draftingView);
                    // The measured height, less the value from LeaderOffsetSheet2x, is taken as
                    // the single-line height.
                    double oneLineH = textBB.Min.DistanceTo(new XYZ(textBB.Min.X, textBB.Max.Y, 0)) - item.LeaderOffsetSheet2x();

                    //д) мінус стандартний відступ Арільної тоновкі для певного кегля
                    double topPadding = oneLineH / 2 - revitSize / 2;

                    return new E2RFontRevitSizeInfo()
                    {
                        OneLineH = oneLineH,
                        RevitSize = revitSize,
                        TopPadding = topPadding
                    };
                }
                finally
                {
                    // The rollback removes the drafting view and the trial note whether or not
                    // measuring succeeded.
                    t.RollBack();
                }
            }
        }
    }
}
