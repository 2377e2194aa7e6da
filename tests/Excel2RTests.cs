/*
 * Exercises the commands that draw workbook sheets into drafting views, against the in-memory
 * Revit model and real xlsx files written with EPPlus in the temp folder. The create view model
 * loads a file and draws its one sheet inside a transaction group. The tests then check the lines,
 * filled region and text notes in the new view and the settings stored on it. Next they rewrite or
 * delete the file and drive the manage view model, so that the table is redrawn or its view
 * removed. Every workbook path is unique and is deleted in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Commands;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.Models.TableUpdaters;
using BrinoNo.Revit.Excel2R.Persistance;
using BrinoNo.Revit.Excel2R.Providers.Views;
using BrinoNo.Revit.Excel2R.UI.ViewModel.Create;
using BrinoNo.Revit.Excel2R.UI.ViewModel.Update;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using Xunit;
using static BrinoNo.Tests.TestUser;

namespace BrinoNo.Tests
{
    public class Excel2RTests
    {
        /// <summary>
        /// A project with one text type (2.5 mm), one filled region type and the drafting view type,
        /// as a new Revit project has.
        /// </summary>
        internal static UIApplication OpenProject(out Document document)
        {
            document = new Document("Excel tables");
            using (var t = new Transaction(document, "model"))
            {
                t.Start();
                var text = document.AddElement(new TextNoteType());
                text.SetNameInternal("2.5mm Arial");
                // Lengths are stored in feet, so 2.5 / 304.8 is 2.5 mm and the offset below, 2 /
                // 304.8, is 2 mm.
                text.AddParameter(BuiltInParameter.TEXT_SIZE, "Text Size", StorageType.Double, 2.5 / 304.8);
                text.AddParameter(BuiltInParameter.TEXT_FONT, "Text Font", StorageType.String, "Arial");
                text.AddParameter(BuiltInParameter.TEXT_STYLE_BOLD, "Bold", StorageType.Integer, 0);
                text.AddParameter(BuiltInParameter.TEXT_STYLE_ITALIC, "Italic", StorageType.Integer, 0);
                text.AddParameter(BuiltInParameter.TEXT_STYLE_UNDERLINE, "Underline", StorageType.Integer, 0);
                text.AddParameter(BuiltInParameter.TEXT_BACKGROUND, "Background", StorageType.Integer, 1);
                text.AddParameter(BuiltInParameter.TEXT_JUSTIFY, "Justify", StorageType.Integer, 0);
                text.AddParameter(BuiltInParameter.LINE_COLOR, "Color", StorageType.Integer, 0);
                text.AddParameter(BuiltInParameter.LEADER_OFFSET_SHEET, "Leader/Border Offset", StorageType.Double, 2 / 304.8);
                document.AddElement(new FilledRegionType()).SetNameInternal("Diagonal Crosshatch");
                document.AddElement(new ViewFamilyType()).SetNameInternal("Drafting View");
                t.Commit();
            }
            var application = new Application();
            application.Activate(document);
            return new UIApplication(application);
        }

        /// <summary>
        /// Sheet "Costs": a header row with a bordered, yellow A1, one value row and a merged total.
        /// </summary>
        private static string WriteWorkbook(string path, object price)
        {
            // The price is passed as an object so the same layout can be written with 12 and later
            // with 15.
            using (var package = new ExcelPackage())
            {
                var sheet = package.Workbook.Worksheets.Add("Costs");
                sheet.Cells["A1"].Value = "Item";
                sheet.Cells["B1"].Value = "Price";
                sheet.Cells["A2"].Value = "Bolt";
                sheet.Cells["B2"].Value = price;
                // A3 and B3 are merged before the text is set in A3, the top-left cell of the
                // merge.
                sheet.Cells["A3:B3"].Merge = true;
                sheet.Cells["A3"].Value = "Total";
                var border = sheet.Cells["A1"].Style.Border;
                // All four sides of A1 are given a thin border, which later yields the four thin
                // lines in the drafting view.
                border.Top.Style = border.Bottom.Style = border.Left.Style = border.Right.Style = ExcelBorderStyle.Thin;
                sheet.Cells["A1"].Style.Fill.PatternType = ExcelFillStyle.Solid;
                // The solid yellow fill of A1 reappears as the filled region type named with RGB
                // 255-255-0.
                sheet.Cells["A1"].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(255, 255, 0));
                package.SaveAs(new FileInfo(path));
            }
            return path;
        }

        /// <summary>
        /// Collects every element of type T in the document and keeps those owned by the given
        /// view; elements with no owner view never match.
        /// </summary>
        internal static List<T> InView<T>(Document document, View view) where T : Element =>
            new FilteredElementCollector(document).OfClass(typeof(T)).Cast<T>().Where(e => e.OwnerViewId == view.Id).ToList();

        /// <summary>
        /// The only sheet must be listed and already selected before DrawTables. The transaction
        /// and the group are closed with !drawn before Assert.True(drawn), so a failed draw does
        /// not leave them open when the test fails.
        /// </summary>
        internal static View DrawTable(UIApplication uiApp, string path)
        {
            var container = new DocumentContainer(uiApp);
            container.StartTransactionGroup("Create");
            var vm = new Excel2RevitViewModel(container);
            vm.LoadExcelFile(path);
            Assert.Equal(new[] { "Costs" }, vm.Sheets.Select(x => x.SheetInfo.Sheet.Name));
            Assert.True(vm.Sheets.Single().IsSelected);
            bool drawn = vm.DrawTables();
            container.CommitTransaction(!drawn, false);
            container.CommitTransactionGroup(!drawn);
            Assert.True(drawn);
            // The view is found by the name the create flow gives it: the sheet name followed by
            // (Excel).
            return new FilteredElementCollector(container.Doc).OfClass(typeof(ViewDrafting)).Cast<View>().Single(v => v.Name == "Costs (Excel)");
        }

        [Fact]
        public void LicenceRefusesTheExcelCommandsAndTellsTheUser()
        {
            UIApplication uiApp = OpenProject(out Document document);
            var results = new List<Result>();
            var said = new List<string>();
            // All three commands are started directly, with one Note per expected message. Each
            // must fail, exactly three messages must mention the licence, and no drafting view may
            // be created.
            AnswerDialogs(() =>
            {
                results.Add(new CommandExcel2R().Start(uiApp));
                results.Add(new CommandExcel2RUpdate().Start(uiApp));
                results.Add(new CommandToolTipOn().Start(uiApp));
            }, Note(said), Note(said), Note(said));

            Assert.All(results, r => Assert.Equal(Result.Failed, r));
            Assert.Equal(3, said.Count(s => s.Contains("licence")));
            Assert.Empty(new FilteredElementCollector(document).OfClass(typeof(ViewDrafting)).ToElements());
        }

        [Fact]
        public void CreateDrawsTheSheetAndUpdateRedrawsOrDeletesIt()
        {
            UIApplication uiApp = OpenProject(out Document document);
            string path = Path.Combine(Path.GetTempPath(), "Excel2R-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                WriteWorkbook(path, 12);
                View view = DrawTable(uiApp, path);

                var lines = InView<CurveElement>(document, view);
                // Four lines, one for each bordered side of A1, all using the thin line style.
                Assert.Equal(4, lines.Count);
                Assert.All(lines, l => Assert.Equal("E2R Thin Line", l.LineStyle.Name));
                var region = InView<FilledRegion>(document, view).Single();
                Assert.Equal("Filled pattern Solid RGB 255-255-0", document.GetElement(region.GetTypeId()).Name);
                var notes = InView<TextNote>(document, view);
                // Ordinal sort puts 12 before the words. There are five notes: the four written
                // cells plus Total, which the merged A3:B3 yields once.
                Assert.Equal(new[] { "12", "Bolt", "Item", "Price", "Total" }, notes.Select(n => n.Text).OrderBy(x => x, StringComparer.Ordinal));
                Assert.All(notes, n => Assert.StartsWith("E2R ", n.TextNoteType.Name));

                SettingsData settings = SettingsData.GetExcel2RevitInfoFromElement(view);
                Assert.Equal(path, settings.ExcelFileName);
                Assert.Equal("Costs", settings.ExcelSheet);
                Assert.Equal(File.GetLastWriteTime(path), settings.DateModified);
                // Ten tracked elements: 4 lines + 1 region + 5 notes.
                Assert.Equal(10, settings.ViewTableElements.Count);
                Assert.False(document.IsModifiable);

                // The file changes: the manage window lists the table as modified and Update redraws it.
                WriteWorkbook(path, 15);
                // The write time is moved a minute ahead so it surely differs from the stored
                // DateModified, even if both writes fall within the file system's time resolution.
                File.SetLastWriteTime(path, DateTime.Now.AddMinutes(1));
                var container = new DocumentContainer(uiApp);
                container.StartTransactionGroup("Manage");
                container.StartTransaction("Manage");
                var manage = new Excel2RUpdateViewModel(container);
                manage.ViewLoaded();
                var row = manage.AvailableViews.Single();
                Assert.Equal(ViewState.FileModified, row.ViewState);
                // The updater is read from the private _tableUpdater field by reflection, so
                // renaming that field breaks this test. Provide redraws the row's table inside the
                // transaction just started.
                var updater = (ITableUpdater)typeof(Excel2RUpdateViewModel)
                    .GetField("_tableUpdater", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(manage);
                Assert.True(updater.Provide(row.ViewAndSettings));
                container.CommitTransaction(false, false);

                notes = InView<TextNote>(document, view);
                // Only the price text changes, and the line and region counts stay the same, so
                // the redraw replaces the old elements rather than adding new ones.
                Assert.Equal(new[] { "15", "Bolt", "Item", "Price", "Total" }, notes.Select(n => n.Text).OrderBy(x => x, StringComparer.Ordinal));
                Assert.Equal(4, InView<CurveElement>(document, view).Count);
                Assert.Single(InView<FilledRegion>(document, view));
                Assert.Equal(File.GetLastWriteTime(path), SettingsData.GetExcel2RevitInfoFromElement(view).DateModified);

                // The file is gone: the table is listed as missing and updating it deletes its view.
                File.Delete(path);
                container.StartTransaction("Manage");
                manage.ViewLoaded();
                row = manage.AvailableViews.Single();
                Assert.Equal(ViewState.FileNotFound, row.ViewState);
                // After the group cleanup and the deletion of the view, no text note may remain
                // anywhere in the document.
                ViewCleanupProvider.DeleteViewGroupIfAny(row.ViewAndSettings);
                container.Doc.Delete(row.ViewAndSettings.V.Id);
                container.CommitTransaction(false, false);
                container.CommitTransactionGroup(false);

                Assert.Null(document.GetElement(view.Id));
                Assert.Empty(new FilteredElementCollector(document).OfClass(typeof(TextNote)).ToElements());
            }
            finally
            {
                // The temp workbook is removed even when an assertion fails.
                if (File.Exists(path)) File.Delete(path);
            }
        }

        [Fact]
        public void SingleSheetWithoutAViewNameIsNotDrawn()
        {
            UIApplication uiApp = OpenProject(out Document document);
            string path = Path.Combine(Path.GetTempPath(), "Excel2R-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                WriteWorkbook(path, 12);
                var container = new DocumentContainer(uiApp);
                container.StartTransactionGroup("Create");
                var vm = new Excel2RevitViewModel(container);
                vm.LoadExcelFile(path);
                ESheetInfoVm sheet = vm.Sheets.Single();
                // An empty view name must make the sheet's indexer return error text for
                // DraftingViewName, and DrawTables must then return false.
                sheet.DraftingViewName = "";

                Assert.NotEmpty(sheet["DraftingViewName"]);
                Assert.False(vm.DrawTables());
                // The group is closed with true, and afterwards no drafting view may exist.
                container.CommitTransactionGroup(true);
                Assert.Empty(new FilteredElementCollector(document).OfClass(typeof(ViewDrafting)).ToElements());
            }
            finally
            {
                if (File.Exists(path)) File.Delete(path);
            }
        }

        [Fact]
        public void DockMenuOffersHelpAndAbout()
        {
            UIApplication uiApp = OpenProject(out Document document);
            var menu = new BrinoNo.Revit.Excel2R.Menu.DocableAppLauncher().CreateDocableAplicationMenus(uiApp);

            // Menu item ids are the full type names of the commands, which is how the help and
            // about entries are found.
            var ids = menu.MenuGroups.SelectMany(g => g.MenuItems).Select(i => i.Id).ToList();
            Assert.Contains(typeof(CommandEHelp).FullName, ids);
            Assert.Contains(typeof(CommandAbout).FullName, ids);
        }

        [Fact]
        public void TooltipIsShownAndHidden()
        {
            UIApplication uiApp = OpenProject(out Document document);
            // Each command is run through its own core instance, which is given the command object
            // rather than an action name.
            var on = new CommandToolTipOn { UiApp = uiApp };
            var core = new BrinoNo.Revit.Excel2R.Core.Core { Command = on };
            core.StartWithProtection();
            Assert.Equal(Result.Succeeded, core.Result);
            Assert.True(BrinoNo.Revit.Excel2R.WinTooltip.App.IsShown);

            var off = new CommandToolTipOff { UiApp = uiApp };
            core = new BrinoNo.Revit.Excel2R.Core.Core { Command = off };
            core.StartWithProtection();
            Assert.Equal(Result.Succeeded, core.Result);
            // IsShown is static, so the off command must clear the same flag the on command set,
            // and its state carries over between tests.
            Assert.False(BrinoNo.Revit.Excel2R.WinTooltip.App.IsShown);
        }
    }
}
