/*
 * Narrows the active 3D view's section box vertically to the elevations of levels found for chosen
 * elements, and can later restore the box it first saved. The static _originalBox links the two
 * methods. The first box call saves the view's box, and later calls keep that copy.
 * ResetSectionBox applies the copy and clears it, so the next box call saves again. Only the Z
 * bounds change.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Extentions.VB
{
    public class DynamicSectionBox
    {
        #region Поля

        /// <summary>
        /// Оригинальная зона видимости
        /// </summary>
        private static BoundingBoxXYZ _originalBox = null;

        #endregion

        #region Методы

        /// <summary>
        /// Вернуть зону видимости к изначальному состоянию
        /// </summary>
        public static void ResetSectionBox(UIDocument doc)
        {
            View3D view3d;
            view3d = doc.Document.ActiveView as View3D;
            // Nothing happens unless the active view is 3D and a box was saved. If the view isn't
            // 3D, the saved box is kept.
            if (view3d == null || _originalBox is null)
                return;
            view3d.SetSectionBox(_originalBox);

            // Сбрасываем
            _originalBox = null;
        }

        /// <summary>
        /// Зона видимости по уровням с выделенными уровнями
        /// </summary>
        public static void BoxLevelsWithSelectedElements(UIDocument doc, ElementFilterInfo filter, IEnumerable<ElementInfo> elementSet)
        {
            try
            {
                View3D activeView;
                activeView = doc.Document.ActiveView as View3D;
                if (activeView == null)
                    return;
                bool isTrans = false;
                Transaction trans = new Transaction(doc.Document);
                SubTransaction strans = new SubTransaction(doc.Document);
                bool tOk = true;
                // When a transaction is already open, only a subtransaction can be started.
                // Otherwise a transaction named SectionBox is opened, and isTrans records which of
                // the two to commit.
                if (doc.Document.IsModifiable)
                    tOk = strans.Start() == TransactionStatus.Started;
                else
                {
                    isTrans = true;
                    tOk = trans.Start("SectionBox") == TransactionStatus.Started;
                }

                if (tOk)
                {
                    // The box is saved only once, so the box from before the first call survives
                    // repeated calls.
                    if (_originalBox is null)
                        _originalBox = activeView.GetSectionBox();
                    // Holds a copy of the current extents with Enabled false. It is applied just
                    // before the new box.
                    var infinitySectionBox = new BoundingBoxXYZ()
                    {
                        Min = activeView.GetSectionBox().Min,
                        Max = activeView.GetSectionBox().Max,
                        Enabled = false,
                    };
                    var levelsInModel = MyBid.GetLevels(filter, elementSet);
                    var allModelLevels = MyBid.GetElements(doc.Application, typeof(Autodesk.Revit.DB.Level)).Select(el => (Autodesk.Revit.DB.Level)el.Element);
                    IEnumerable<Autodesk.Revit.DB.Level> levels = levelsInModel.OrderBy(level => level.ProjectElevation);
                    // When the chosen elements give no levels, all levels in the model are used
                    // instead, sorted by elevation.
                    if (levels.Count() == 0)
                        levels = allModelLevels.OrderBy(level => level.ProjectElevation);
                    double bottom = levels.ElementAtOrDefault(0).ProjectElevation;
                    double top = levels.ElementAtOrDefault(levels.Count() - 1).ProjectElevation;
                    // The nearest model level strictly above the top chosen level sets the upper
                    // bound. Example: chosen levels at 0 and 10 ft, among model levels at 0, 10,
                    // 20 and 30, give bottom 0, top 10 and latest 20. After the 2 ft shift, the
                    // box runs from -2 to 18.
                    var aboveLevels = allModelLevels.Where(level => level.ProjectElevation > top).Select(level => level);

                    double latest;
                    if (aboveLevels.Count() > 0)
                    {
                        latest = aboveLevels.Min(level => level.ProjectElevation);
                    }
                    else
                    {
                        // Without any higher level, the upper bound is 100 feet above the top
                        // chosen level.
                        latest = top + 100.0d;
                    }
                    // Both bounds drop by 2 feet in Revit internal units. The box starts below the
                    // lowest level and stops short of the next level up.
                    bottom -= 2.0d;
                    latest -= 2.0d; // вычитаем 2 фута
                    // X and Y are re-read from the view's current box; only Z is replaced.
                    var SectionBox = new BoundingBoxXYZ()
                    {
                        Min = new XYZ(activeView.GetSectionBox().Min.X, activeView.GetSectionBox().Min.Y, bottom),
                        Max = new XYZ(activeView.GetSectionBox().Max.X, activeView.GetSectionBox().Max.Y, latest),
                        Enabled = true,
                    };

                    activeView.SetSectionBox(infinitySectionBox);
                    activeView.SetSectionBox(SectionBox);
                    if (isTrans)
                        trans.Commit();
                    else
                    {
                        strans.Commit();
                    }

                    // Errors from regeneration and view refresh are ignored, because the box
                    // change is already committed by then.
                    try
                    {
                        doc.Document.Regenerate();
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        doc.RefreshActiveView();
                    }
                    catch (Exception ex)
                    {
                    }

                    if (isTrans)
                        trans.Commit();
                }
            }
            catch (Exception ex)
            {
            }
        }       

        #endregion
    }
}
