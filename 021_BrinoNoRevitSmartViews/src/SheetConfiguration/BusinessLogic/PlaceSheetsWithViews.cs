/*
 * Lays out the checked views and schedules of a sheet configuration as a grid on one or more new
 * Revit sheets, inside the title block's outline shrunk by configured margins. PlaceSheets settles
 * a free first sheet number and a title block, fills in filter and sort settings if they are
 * missing, and then CreateAllSheets does all placement inside a single transaction. A cursor moves
 * along a row in the chosen horizontal direction, wraps to a new row when the next item would
 * cross the side margins, and starts a new sheet when an item would cross the top or bottom margin
 * or after 100 items. Later sheets are numbered from the first number with "-1", "-2" and so on
 * appended, and any exception during placement rolls back every sheet created in the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingDimensioning.Common.Messaging;
using BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels;
using Ac.Mui;

namespace BrinoNo.Revit.SmartViews.SheetConfiguration.BusinessLogic
{
    public class PlaceSheetsWithViews
    {

        /// <summary>
        /// The order matters: the first sheet number is made unique before any sheet exists, and
        /// the title block is resolved before the transaction opens, so a missing title block only
        /// shows a message and changes nothing.
        /// </summary>
        public void PlaceSheets(Document doc, SheetConfigurationWorkShopManager sheetConfig)
        {
            SetNonExistingSheetNumber(doc, sheetConfig);
            var titleblockId = SetTitleblock(doc, sheetConfig);
            // SetTitleblock returns InvalidElementId, whose integer value is -1, when neither the
            // stored id nor the stored name matches a title block.
            if(titleblockId == null || titleblockId.IntegerValue == -1)
            {
                new DefaultMessenger().ShowError(Localization.GetString("messageCannotCreateSheetsWithNoTitleblocks"),
                    Localization.GetString("messageCannotCreateSheetsWithNoTitleblocksCaption"));
                return;
            }
            // Filter and sort settings are filled from the document only when none exist yet, so
            // settings already chosen are kept.
            if (sheetConfig.SelectedViews.SheetFilterParams == null)
            {
                sheetConfig.SelectedViews.SetSheetFilterByAvailableParams(doc);
                sheetConfig.SelectedViews.SetSortByAvailableParams(doc);
            }
            CreateAllSheets(doc, sheetConfig, titleblockId);
        }

        private void CreateAllSheets(Document doc, SheetConfigurationWorkShopManager defaultConfig, ElementId titleblockId)
        {
            List<string> createdSheetNames = new List<string>();
            using (Transaction transaction = new Transaction(doc, Localization.GetString("MappingViewsOnSheet")))
            {
                transaction.Start();

                try
                {
                    //placing at the first sheet
                    ViewSheet sheet = null;
                    // The first sheet is created before the viewport type is checked; the rollback
                    // below removes it again if no type is found.
                    sheet = CreateSheet(doc, defaultConfig, titleblockId);
                    createdSheetNames.Add(sheet.SheetNumber + " - " + sheet.Name);

                    Element viewportType = GetViewport(doc, defaultConfig);
                    if (viewportType == null)
                    {
                        transaction.RollBack();
                        return;
                    }

                    // The margins are measured once on the first sheet and reused for every later
                    // sheet, which is created with the same title block.
                    GetTitleblockCoordinates(doc, defaultConfig, sheet, out XYZ upperLeft, out XYZ upperRight, out XYZ lowerRight, out XYZ lowerLeft);

                    XYZ placeDirectionX = XYZ.Zero;
                    XYZ placeDirectionY = XYZ.Zero;
                    XYZ sheetViewsSpawnerCornerPst = XYZ.Zero;

                    // Example: Left2Right with Top2Bottom gives a start corner of (lowerLeft.X,
                    // upperLeft.Y), with directions +X and -Y.
                    sheetViewsSpawnerCornerPst = SetPlacementStartPstInSheetAndDirection(defaultConfig, out placeDirectionX, out placeDirectionY, upperLeft, lowerRight, lowerLeft, sheetViewsSpawnerCornerPst);

                    // set the sorting to get correct numbering on the sheets if more sheets are needed -> if there is a lot of views
                    defaultConfig.SelectedViews.AttachDocViewsToConfig(doc, true, true);

                    // viewInSheetTempPst is the cursor where the next item's near corner goes;
                    // viewInSheetStartPstForCurrentRow remembers where the current row began, so a
                    // wrap can step down from it.
                    XYZ viewInSheetTempPst = sheetViewsSpawnerCornerPst;
                    XYZ viewInSheetStartPstForCurrentRow = sheetViewsSpawnerCornerPst;
                    // Used as a 0 or 1 multiplier, so the horizontal gap only counts once the row
                    // already holds an item.
                    int hasViewIn1stRow = 0;
                    double maxHeightInRow = 0;

                    int sheetId = 0;
                    int numbOfViewsInSheet = 0;
                    for (int i = 0; i < defaultConfig.SelectedViews.SheetViewConfigs.Count; i++)
                    {
                        SheetViewConfig config = defaultConfig.SelectedViews.SheetViewConfigs[i];
                        if (!(config.IsAvailable && config.IsChecked))
                        {
                            continue;
                        }
                        if (!defaultConfig.SelectedViews.ViewFamilyTypePassesFilter(config))
                        {
                            continue;
                        }
                        // Hard cap of 100 items per sheet; reaching it starts a fresh sheet with
                        // the cursor and row state reset to the start corner.
                        if (numbOfViewsInSheet == 100)
                        {
                            numbOfViewsInSheet = 0;
                            maxHeightInRow = 0;
                            hasViewIn1stRow = 0;
                            viewInSheetTempPst = sheetViewsSpawnerCornerPst;
                            viewInSheetStartPstForCurrentRow = sheetViewsSpawnerCornerPst;

                            sheet = CreateSheet(doc, defaultConfig, titleblockId, ++sheetId);
                            createdSheetNames.Add(sheet.SheetNumber + " - " + sheet.Name);
                        }
                        XYZ viewInSheetStartPst = viewInSheetTempPst;
                        // The item is created at the cursor first, because its size is only known
                        // once it is on the sheet; it is moved to its final position further down.
                        Element viewportOnSheet = MoveViewOnSheetAndChangeType(config.ViewInProject, sheet, viewportType, doc, viewInSheetStartPst);
                        Viewport viewport = viewportOnSheet as Viewport;
                        ScheduleSheetInstance schedule = viewportOnSheet as ScheduleSheetInstance;
                        // Null when the view could not be added or creation threw; the item is
                        // skipped and does not count toward the sheet.
                        if (viewportOnSheet == null)
                        {
                            continue;
                        }
                        UV viewportUV = new UV();
                        if (viewport != null)
                        {
                            Outline viewportSize = viewport.GetBoxOutline();
                            viewportUV = new UV(viewportSize.MaximumPoint.X - viewportSize.MinimumPoint.X, viewportSize.MaximumPoint.Y - viewportSize.MinimumPoint.Y);
                        }
                        else if (schedule != null)
                        {
                            BoundingBoxXYZ bb = schedule.get_BoundingBox(sheet);
                            viewportUV = new UV(bb.Max.X - bb.Min.X, bb.Max.Y - bb.Min.Y);
                        }
                        // Projected far edge of the item in X. Example: Left2Right, cursor X 0.10,
                        // gap 0.02, row not empty, width 0.30 gives 0.42; with upperRight.X at
                        // 0.40 the row wraps.
                        XYZ viewInSheetStartPst2 = viewInSheetStartPst + new XYZ((defaultConfig.LayoutRules.DistanceHorizontal * hasViewIn1stRow + viewportUV.U) * placeDirectionX.X, 0, 0);
                        PreparationForNewRowInSheet(defaultConfig, upperLeft, upperRight, placeDirectionY, ref viewInSheetTempPst, ref viewInSheetStartPstForCurrentRow, ref hasViewIn1stRow, ref maxHeightInRow, viewInSheetStartPst2);
                        // When this returns true the item has either been left alone on a sheet
                        // where it does not fit, or removed with i stepped back so the next pass
                        // retries it on the new sheet.
                        bool cont= CheckIfNewSheetHasToBeCreated(doc, defaultConfig, titleblockId, createdSheetNames, ref sheet, upperLeft, lowerLeft, placeDirectionX, placeDirectionY, ref viewInSheetTempPst, ref viewInSheetStartPstForCurrentRow, sheetViewsSpawnerCornerPst, ref hasViewIn1stRow, ref maxHeightInRow, ref sheetId, ref numbOfViewsInSheet, ref i, viewport, schedule, viewportUV);
                        if (cont)
                            continue;
                        // The tallest item in the row sets how far the next row is shifted.
                        if (viewportUV.V > maxHeightInRow)
                        {
                            maxHeightInRow = viewportUV.V;
                        }
                        SetViewportPopsitionInSheet(placeDirectionX, placeDirectionY, viewInSheetTempPst, viewport, schedule, viewportUV);
                        hasViewIn1stRow = 1;
                        numbOfViewsInSheet++;
                        // After placing, hasViewIn1stRow is already 1, so the cursor advances by
                        // the item width plus one horizontal gap.
                        viewInSheetTempPst = viewInSheetTempPst + new XYZ((viewportUV.U + defaultConfig.LayoutRules.DistanceHorizontal * hasViewIn1stRow) * placeDirectionX.X, 0, 0);
                    }
                    // A last sheet that received nothing is removed from the result list and
                    // deleted, for example when no view was checked or passed the filter.
                    if (numbOfViewsInSheet == 0)
                    {
                        createdSheetNames.Remove(sheet.SheetNumber + " - " + sheet.Name);
                        doc.Delete(sheet.Id);
                    }
                    transaction.Commit();
                }
                catch
                {
                    // Any exception undoes all sheets and placements of this run; no message is
                    // shown.
                    transaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Viewports are positioned by their box center, so the center sits half a width and half a
        /// height from the cursor in the placement directions.
        /// </summary>
        private static void SetViewportPopsitionInSheet(XYZ placeDirectionX, XYZ placeDirectionY, XYZ viewInSheetTempPst, Viewport viewport, ScheduleSheetInstance schedule, UV viewportUV)
        {
            XYZ viewInSheetCenter = viewInSheetTempPst + new XYZ(viewportUV.U / 2 * placeDirectionX.X, viewportUV.V / 2 * placeDirectionY.Y, 0);
            if (viewport != null)
            {
                viewport.SetBoxCenter(viewInSheetCenter);
            }
            else
            {
                // Schedules are positioned by their Point instead: it goes to the cursor, then
                // shifts by the width when placing right to left and by the height when placing
                // bottom to top.
                schedule.Point = viewInSheetTempPst;
                if (placeDirectionX.X == -1)
                {
                    schedule.Point = new XYZ(schedule.Point.X - viewportUV.U, schedule.Point.Y, schedule.Point.Z);
                }
                if (placeDirectionY.Y == 1)
                {
                    schedule.Point = new XYZ(schedule.Point.X, schedule.Point.Y + viewportUV.V, schedule.Point.Z);
                }
            }
        }

        /// <summary>
        /// Wraps only when the projected X leaves the range upperLeft.X to upperRight.X; the new
        /// row starts from the previous row's start, moved by the tallest height plus the vertical
        /// gap in the Y direction.
        /// </summary>
        private static void PreparationForNewRowInSheet(SheetConfigurationWorkShopManager defaultConfig, XYZ upperLeft, XYZ upperRight, XYZ placeDirectionY, ref XYZ viewInSheetTempPst, ref XYZ viewInSheetStartPstForCurrentRow, ref int hasViewIn1stRow, ref double maxHeightInRow, XYZ viewInSheetStartPst2)
        {
            if (viewInSheetStartPst2.X < upperLeft.X || viewInSheetStartPst2.X > upperRight.X)
            {
                viewInSheetStartPstForCurrentRow = viewInSheetStartPstForCurrentRow + new XYZ(0, placeDirectionY.Y * (maxHeightInRow + defaultConfig.LayoutRules.DistanceVertical), 0);
                viewInSheetTempPst = viewInSheetStartPstForCurrentRow;

                maxHeightInRow = 0;
                hasViewIn1stRow = 0;
            }
        }

        /// <summary>
        /// Tests the item's far edge in Y, cursor Y plus height times the Y direction, against
        /// lowerLeft.Y and upperLeft.Y. On overflow it always starts a new sheet, resets the cursor
        /// and row state, and returns true.
        /// </summary>
        private bool CheckIfNewSheetHasToBeCreated(Document doc, SheetConfigurationWorkShopManager defaultConfig, ElementId titleblockid
            , List<string> createdSheetNames, ref ViewSheet sheet, XYZ upperLeft, XYZ lowerLeft
            , XYZ placeDirectionX, XYZ placeDirectionY, ref XYZ viewInSheetTempPst, ref XYZ viewInSheetStartPstForCurrentRow
            , XYZ sheetViewsSpawnerCornerPst, ref int hasViewIn1stRow, ref double maxHeightInRow
            , ref int sheetId, ref int numbOfViewsInSheet, ref int i, Viewport viewport, ScheduleSheetInstance schedule, UV viewportUV)
        {
            if (viewInSheetTempPst.Y + viewportUV.V * placeDirectionY.Y < lowerLeft.Y
                || viewInSheetTempPst.Y + viewportUV.V * placeDirectionY.Y > upperLeft.Y)
            {
                // An item that overflows an empty sheet would not fit on any sheet, so it stays
                // here, centered from the cursor, instead of being retried forever.
                if(numbOfViewsInSheet == 0)
                {
                    var viewInSheetCenter = viewInSheetTempPst + new XYZ(viewportUV.U / 2 * placeDirectionX.X, viewportUV.V / 2 * placeDirectionY.Y, 0);
                    if (viewport != null)
                    {
                        viewport.SetBoxCenter(viewInSheetCenter);
                    }
                    else
                    {
                        if (placeDirectionX.X == -1)
                        {
                            schedule.Point = new XYZ(schedule.Point.X - viewportUV.U, schedule.Point.Y, schedule.Point.Z);
                        }
                        if (placeDirectionY.Y == 1)
                        {
                            schedule.Point = new XYZ(schedule.Point.X, schedule.Point.Y + viewportUV.V, schedule.Point.Z);
                        }
                    }
                }
                else
                {
                    // Stepping i back makes the loop's increment revisit this item, which is then
                    // placed on the new sheet after being removed here.
                    i = i - 1;
                    if (viewport != null)
                    {
                        sheet.DeleteViewport(viewport);
                    }
                    else
                    {
                        doc.Delete(schedule.Id);
                    }
                }
                numbOfViewsInSheet = 0;
                maxHeightInRow = 0;
                hasViewIn1stRow = 0;
                hasViewIn1stRow = 0;
                viewInSheetTempPst = sheetViewsSpawnerCornerPst;
                viewInSheetStartPstForCurrentRow = sheetViewsSpawnerCornerPst;

                // sheetId is shared with the 100 item cap, so suffixes keep counting up whichever
                // rule starts the sheet.
                sheet = CreateSheet(doc, defaultConfig, titleblockid, ++sheetId);
                createdSheetNames.Add(sheet.SheetNumber + " - " + sheet.Name);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the start corner from the two layout directions: the X comes from the left or
        /// right margin line, the Y from the bottom or top margin line.
        /// </summary>
        private static XYZ SetPlacementStartPstInSheetAndDirection(SheetConfigurationWorkShopManager defaultConfig, out XYZ placeDirectionX, out XYZ placeDirectionY, XYZ upperLeft, XYZ lowerRight, XYZ lowerLeft, XYZ viewInSheetTempPst)
        {
            if (defaultConfig.LayoutRules.LayoutDirectionHorizontalHolder.SelectedValue.ValueEnum == FramingExtensions4D.Forms.SmartViews.SheetConfig.SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionHorizontal.Left2Right)
            {
                placeDirectionX = XYZ.BasisX;
                viewInSheetTempPst = new XYZ(lowerLeft.X, viewInSheetTempPst.Y, 0);
            }
            else
            {
                placeDirectionX = -XYZ.BasisX;
                viewInSheetTempPst = new XYZ(lowerRight.X, viewInSheetTempPst.Y, 0);
            }
            if (defaultConfig.LayoutRules.LayoutDirectionVerticalHolder.SelectedValue.ValueEnum == FramingExtensions4D.Forms.SmartViews.SheetConfig.SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionVertical.Bottom2Top)
            {
                placeDirectionY = XYZ.BasisY;
                viewInSheetTempPst = new XYZ(viewInSheetTempPst.X, lowerLeft.Y, 0);
            }
            else
            {
                placeDirectionY = -XYZ.BasisY;
                viewInSheetTempPst = new XYZ(viewInSheetTempPst.X, upperLeft.Y, 0);
            }

            return viewInSheetTempPst;
        }

        /// <summary>
        /// Uses the bounding box, in sheet coordinates, of the first title block owned by the
        /// sheet. Example: a box from X 0 to 0.84 with OffsetLeft 0.02 and OffsetRight 0.03 gives a
        /// usable X range of 0.02 to 0.81. A sheet with no title block makes tb null, and the
        /// exception is caught by the caller's rollback.
        /// </summary>
        private static void GetTitleblockCoordinates(Document doc, SheetConfigurationWorkShopManager defaultConfig
            , ViewSheet sheet, out XYZ upperLeft, out XYZ upperRight, out XYZ lowerRight, out XYZ lowerLeft)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfCategory(BuiltInCategory.OST_TitleBlocks);
            collector.OwnedByView(sheet.Id);
            Element tb = collector.FirstElement();
            var box = tb.get_BoundingBox(sheet);
            upperLeft = new XYZ(box.Min.X, box.Max.Y, box.Min.Z);
            upperLeft = upperLeft + new XYZ(defaultConfig.LayoutRules.OffsetLeft, -defaultConfig.LayoutRules.OffsetTop, 0);
            upperRight = new XYZ(box.Max.X, box.Max.Y, box.Min.Z);
            upperRight = upperRight + new XYZ(-defaultConfig.LayoutRules.OffsetRight, -defaultConfig.LayoutRules.OffsetTop, 0);
            lowerRight = new XYZ(box.Max.X, box.Min.Y, box.Min.Z);
            lowerRight = lowerRight + new XYZ(-defaultConfig.LayoutRules.OffsetRight, defaultConfig.LayoutRules.OffsetBottom, 0);
            lowerLeft = new XYZ(box.Min.X, box.Min.Y, box.Min.Z);
            lowerLeft = lowerLeft + new XYZ(defaultConfig.LayoutRules.OffsetLeft, defaultConfig.LayoutRules.OffsetBottom, 0);
        }

        /// <summary>
        /// Looks the viewport type up by its stored id first, then by its stored name among the
        /// document's viewport types; null leads the caller to roll back.
        /// </summary>
        private static Element GetViewport(Document doc, SheetConfigurationWorkShopManager defaultConfig)
        {
            Element vp = doc.GetElement(defaultConfig.LayoutRules.ViewportType.SelectedGUID.GUID);
            if (vp == null)
            {
                var viewportTypes = ViewUtils.GetViewPortTypes(doc);
                if (viewportTypes.Count() == 0)
                {
                    // Second lookup by the listed category names, used only when the first lookup
                    // returns no viewport types.
                    viewportTypes = ViewUtils.GetAllViewportsByElementTypeCategoryName(doc, "Finestra", "Rzutnia",
                        "Výřez", "Видовой экран").ToList();
                }
                vp = viewportTypes.FirstOrDefault(x => x.Name == defaultConfig.LayoutRules.ViewportType.SelectedGUID.Name);
            }
            return vp;
        }

        /// <summary>
        /// A stored id of "-1" means no title block was chosen and yields InvalidElementId;
        /// otherwise the stored id is tried first and the stored name second.
        /// </summary>
        private static ElementId SetTitleblock(Document doc, SheetConfigurationWorkShopManager defaultConfig)
        {
            var titleblockId = ElementId.InvalidElementId;
            //select titleblock
            string tbGUID = defaultConfig.LayoutRules.Titleblock.SelectedGUID.GUID;
            if (tbGUID != "-1")
            {
                Element tb = doc.GetElement(tbGUID);
                if (tb != null)
                {
                    titleblockId = tb.Id;
                }
                else
                {
                    var tbs = LayoutRules.GetAllTitleblocks(doc);
                    tb = tbs.FirstOrDefault(x => x.Name == defaultConfig.LayoutRules.Titleblock.SelectedGUID.Name);
                    if (tb != null)
                    {
                        titleblockId = tb.Id;
                    }
                }
            }
            return titleblockId;
        }

        /// <summary>
        /// Only the first sheet number is checked, and placeholder sheets are excluded; a taken
        /// number is replaced in the configuration itself, so later sheets build on the new value.
        /// </summary>
        private static void SetNonExistingSheetNumber(Document doc, SheetConfigurationWorkShopManager defaultConfig)
        {
            var sheetCollector = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet))
                .OfCategory(BuiltInCategory.OST_Sheets).Cast<ViewSheet>().Where(i => !i.IsPlaceholder);
            if (sheetCollector.Any(x => x.SheetNumber == defaultConfig.LayoutRules.FirstSheetNumber))
            {
                var freeSheetNumber = LayoutRules.FindNewNonExistingSheetNumber(sheetCollector, defaultConfig.LayoutRules.FirstSheetNumber);
                defaultConfig.LayoutRules.FirstSheetNumber = freeSheetNumber;
            }
        }

        private ViewSheet CreateSheet(Document doc, SheetConfigurationWorkShopManager defaultConfig
            , ElementId titleblockid, int sheetNumbAddIfNot1st = 0)
        {
            var sheet = ViewSheet.Create(doc, titleblockid);
            sheet.Name = defaultConfig.LayoutRules.SheetName;
            try
            {
                // Example: FirstSheetNumber "A101" gives "A101" for the first sheet and "A101-2"
                // for suffix 2. If the assignment fails, for example on a number already in use,
                // the sheet keeps the number Revit gave it at creation.
                sheet.SheetNumber = defaultConfig.LayoutRules.FirstSheetNumber + (sheetNumbAddIfNot1st == 0 ? "" : "-" + sheetNumbAddIfNot1st.ToString());
            }
            catch (Exception)
            {
                //it's pity but not so big deal
            }
            return sheet;
        }
        /// <summary>
        /// Schedules become schedule sheet instances and keep their own type; other views are
        /// placed only if Revit allows adding them to the sheet, then get the chosen viewport type.
        /// Any failure returns null, which the caller skips.
        /// </summary>
        public Element MoveViewOnSheetAndChangeType(View view, ViewSheet revitSheet, Element vp, Document doc, XYZ viewPstInSheet)
        {
            try 
            {
                if (view is ViewSchedule)
                {
                    ScheduleSheetInstance schedInst = ScheduleSheetInstance.Create(doc, revitSheet.Id, view.Id, viewPstInSheet);
                    return schedInst;
                }
                else 
                {
                    if (Viewport.CanAddViewToSheet(doc, revitSheet.Id, view.Id))
                    {
                        Viewport viewport = Viewport.Create(doc, revitSheet.Id, view.Id, viewPstInSheet);
                        viewport.ChangeTypeId(vp.Id);
                        return viewport;
                    }
                }
            } catch {                
                //if cannot create
            }
            return null;
        }
    }
}
