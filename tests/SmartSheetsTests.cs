/*
 * Drives the Smart Sheets commands through their forms against an in-memory project. Each test
 * builds a SheetsModel, runs a command by action name through Core and gives one answer to each
 * form in turn. It then checks the form names shown, the Result, and the sheets, viewports and
 * parameters left in the document. The helpers select browser rows by the element behind each row,
 * press buttons either at once or after the current answer returns, and confirm forms with OK.
 * Some tests call ViewManager, UtilitiesSS or UserControlT4R directly instead of running a
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.SmartSheets.Classes;
using BrinoNo.Revit.SmartSheets.Forms;
using BrinoNo.Revit.SmartSheets.UserControls;
using Xunit;
using static BrinoNo.Tests.TestUser;
using SmartSheetsCore = BrinoNo.Revit.SmartSheets.Core.Core;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Tests
{
    public class SmartSheetsTests
    {
        /// <summary>
        /// A project with a title block, four levels with a cropped plan each, and the template
        /// sheet A101 "Plans" holding the plans of levels 1 and 2.
        /// </summary>
        private sealed class SheetsModel
        {
            public readonly UIApplication UiApp;
            public readonly Document Doc;
            public readonly ViewSheet Template;
            public readonly ViewPlan[] Plans;
            public readonly FamilySymbol TitleBlock;

            public SheetsModel()
            {
                Doc = new Document("Sheets project");
                var application = new Application();
                application.Activate(Doc);
                UiApp = new UIApplication(application);
                using (var t = new Transaction(Doc, "Model"))
                {
                    t.Start();
                    // Creates the title block family and type, both in the title block category;
                    // NewSheet creates every sheet with this type.
                    var family = Doc.AddElement(new Family());
                    family.SetNameInternal("A1 metric");
                    family.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                    TitleBlock = Doc.AddElement(new FamilySymbol { FamilyId = family.Id });
                    TitleBlock.SetNameInternal("A1");
                    TitleBlock.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                    // Creates four levels, each with a plan of the same name cropped to 60 by 40
                    // around the origin, so Plans[i] shows Level i+1.
                    Plans = Enumerable.Range(1, 4).Select(i =>
                    {
                        Level level = Doc.AddElement(new Level());
                        level.SetNameInternal("Level " + i);
                        ViewPlan plan = Doc.AddElement(new ViewPlan { LevelId = level.Id });
                        plan.SetNameInternal("Level " + i);
                        plan.CropBox = new BoundingBoxXYZ { Min = new XYZ(-30, -20, 0), Max = new XYZ(30, 20, 0) };
                        plan.CropBoxActive = true;
                        return plan;
                    }).ToArray();
                    // Template A101 holds Level 1 at (0.5, 0.5) and Level 2 at (1.5, 0.5); tests
                    // compare the centres of new viewports with these.
                    Template = NewSheet("A101", "Plans");
                    Viewport.Create(Doc, Template.Id, Plans[0].Id, new XYZ(0.5, 0.5, 0));
                    Viewport.Create(Doc, Template.Id, Plans[1].Id, new XYZ(1.5, 0.5, 0));
                    t.Commit();
                }
            }

            /// <summary>
            /// Must be called inside an open transaction, as the constructor and Change do.
            /// </summary>
            public ViewSheet NewSheet(string number, string name)
            {
                ViewSheet sheet = ViewSheet.Create(Doc, TitleBlock.Id);
                sheet.SheetNumber = number;
                sheet.Name = name;
                return sheet;
            }

            /// <summary>
            /// Runs change in its own committed transaction, so change must not open one itself.
            /// </summary>
            public void Change(Action change)
            {
                using (var t = new Transaction(Doc, "Change"))
                {
                    t.Start();
                    change();
                    t.Commit();
                }
            }

            public List<string> Run(string action, out Result result, params Action<Form>[] answers)
            {
                // uiApp and TransactionGroupName are static on Core and are set before each run,
                // so the run uses this model's application even when an earlier test set a
                // different one.
                SmartSheetsCore.uiApp = UiApp;
                SmartSheetsCore.TransactionGroupName = action;
                var core = new SmartSheetsCore { action = action };
                List<string> shown = null;
                // Console output is captured and discarded; shown receives the form names that
                // AnswerDialogs reports while the job runs with the given answers.
                CaptureConsole(() => shown = AnswerDialogs(core.StartWithProtection, answers));
                // Result is read after StartWithProtection has returned.
                result = core.Result;
                return shown;
            }

            /// <summary>
            /// Returns null when no sheet has that number; SingleOrDefault throws if two sheets
            /// share it.
            /// </summary>
            public ViewSheet Sheet(string number) =>
                new FilteredElementCollector(Doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().SingleOrDefault(s => s.SheetNumber == number);

            /// <summary>
            /// The views on the sheet by name, with the centres of their viewports.
            /// </summary>
            public Dictionary<string, XYZ> Placed(ViewSheet sheet) =>
                new FilteredElementCollector(Doc, sheet.Id).OfClass(typeof(Viewport)).Cast<Viewport>()
                    .ToDictionary(v => Doc.GetElement(v.ViewId).Name, v => v.GetBoxCenter());
        }

        /// <summary>
        /// Takes the first match of the deep search, so duplicate control names do not throw here.
        /// </summary>
        private static T Control<T>(Form form, string name) where T : System.Windows.Forms.Control =>
            (T)form.Controls.Find(name, true).First();

        private static void Press(Form form, string button) => Control<Button>(form, button).PerformClick();

        /// <summary>
        /// Presses the button once this answer has returned, so the dialogs the button opens get
        /// the next answers; the form is minimized until then so that no answer goes to it.
        /// </summary>
        private static void PressLater(Form form, string button)
        {
            form.WindowState = FormWindowState.Minimized;
            // BeginInvoke queues the click on the form's message loop, so it runs after this
            // answer returns; the window is restored only once the click and any modal dialogs it
            // opened have finished.
            form.BeginInvoke((Action)(() =>
            {
                Press(form, button);
                form.WindowState = FormWindowState.Normal;
            }));
        }

        private static void Ok(Form form)
        {
            // DialogResult is set before Close so the caller's ShowDialog returns OK.
            form.DialogResult = DialogResult.OK;
            form.Close();
        }

        private static string MessageText(Form messageBox) =>
            (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);

        private static void SelectRows(DataGridView grid, Func<DataGridViewRow, bool> select)
        {
            // Clears the existing selection first so only matching rows end up selected; hidden
            // rows are skipped even when they match.
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
                if (row.Visible && select(row))
                    row.Selected = true;
        }

        /// <summary>
        /// Yields null when the row is not bound to a DataRowView or its ZALTEZAElementHid cell
        /// holds no ElementInfoCS, so such rows match no sheet or view.
        /// </summary>
        private static Element RowElement(DataGridViewRow row) =>
            ((row.DataBoundItem as System.Data.DataRowView)?.Row["ZALTEZAElementHid"] as BrinoNo.ElementExtentions.ElementInfoCS)?.Element;

        /// <summary>
        /// Picks the rows of the sheets browser that show the given sheets, then presses the tool.
        /// </summary>
        private static Action<Form> SheetsTool(string button, params ViewSheet[] sheets) => f =>
        {
            // Rows are matched by the element they show, so the result does not depend on column
            // order or cell text.
            SelectRows(((FormManageSheeets)f).elementBrowser.bidBrowser.dataGridView, r => sheets.Contains(RowElement(r)));
            PressLater(f, button);
        };

        private static Action<Form> PickViews(params string[] names) => f =>
        {
            // Selects the rows whose ViewInfo cell holds a view with one of the names, then closes
            // the form with OK.
            SelectRows(((FormShowData)f).dataGrid, r => names.Contains(((ViewInfo)r.Cells["ViewInfo"].Value).Name));
            Ok(f);
        };

        [Fact]
        public void LicenceRefusesTheSheetCommandsTellsTheUserAndReportsFailure()
        {
            var model = new SheetsModel();
            var said = new List<string>();
            Result result = Result.Succeeded;
            // Start is called directly rather than through Run, and the text of the single message
            // box goes into said.
            List<string> shown = AnswerDialogs(() => result = new BrinoNo.Revit.SmartSheets.Commands.cManageSheets().Start(model.UiApp), Note(said));

            Assert.Equal(new[] { "MessageBoxForm" }, shown);
            Assert.Contains("licence", said.Single());
            Assert.Equal(Result.Failed, result);
        }

        [Fact]
        public void NewSheetsFromTheTemplateGetTheChosenViewsWhereTheTemplateHasItsViews()
        {
            var model = new SheetsModel();
            // One answer per form, in order: pick the template and press Create, pick Level 3 and
            // 4, accept the rules, press OK in the view mapping, then accept the new sheet
            // parameters, the message box and the manager when it is shown again.
            List<string> shown = model.Run("cManageSheets", out Result result,
                SheetsTool("buttonCreateNewSheets", model.Template),
                PickViews("Level 3", "Level 4"),
                Ok,
                f => Press(f, "buttonOK"),
                Ok,
                Ok,
                Ok);

            Assert.Equal(new[] { "FormManageSheeets", "FormShowData", "FormRuleParameters", "FormViewMapping", "NewSheetsParameters", "MessageBoxForm", "FormManageSheeets" }, shown);
            Assert.Equal(Result.Succeeded, result);
            // A101 is taken, so the new sheet is A102 and carries the template's name.
            ViewSheet created = model.Sheet("A102");
            Assert.NotNull(created);
            Assert.Equal("Plans", created.Name);
            Dictionary<string, XYZ> template = model.Placed(model.Template), placed = model.Placed(created);
            Assert.Equal(new[] { "Level 3", "Level 4" }, placed.Keys.OrderBy(n => n));
            // The views take the template's slots in order: Level 3 where Level 1 is and Level 4
            // where Level 2 is.
            Assert.True(template["Level 1"].IsAlmostEqualTo(placed["Level 3"]));
            Assert.True(template["Level 2"].IsAlmostEqualTo(placed["Level 4"]));
            // The new sheet must hold exactly one title block.
            Assert.Single(new FilteredElementCollector(model.Doc, created.Id).OfCategory(BuiltInCategory.OST_TitleBlocks));
        }

        [Fact]
        public void GroupedByTypeEveryChosenViewGetsASheetWhenOneTypeHasMoreViewsThanTheOther()
        {
            var model = new SheetsModel();
            ViewSheet mixed = null;
            model.Change(() =>
            {
                // Adds a view to the document, names it and gives it the same 60 by 40 crop as the
                // model's plans.
                View Add(View view, string name)
                {
                    view = model.Doc.AddElement(view);
                    view.SetNameInternal(name);
                    view.CropBox = new BoundingBoxXYZ { Min = new XYZ(-30, -20, 0), Max = new XYZ(30, 20, 0) };
                    return view;
                }
                foreach (string name in new[] { "Level 5", "Level 6" })
                    Add(new ViewPlan { LevelId = model.Plans[0].LevelId }, name);
                Add(new ViewSection(), "Section 1");
                mixed = model.NewSheet("A102", "Mixed");
                // The Mixed sheet A102 serves as the template, with one plan slot (Level 4) and
                // one section slot (Section 0).
                Viewport.Create(model.Doc, mixed.Id, model.Plans[3].Id, new XYZ(0.5, 0.5, 0));
                Viewport.Create(model.Doc, mixed.Id, Add(new ViewSection(), "Section 0").Id, new XYZ(1.5, 0.5, 0));
            });
            // Picks three plans and one section; with one plan slot per template sheet, grouping
            // by type needs more sheets for the plans than for the section.
            model.Run("cManageSheets", out Result result,
                SheetsTool("buttonCreateNewSheets", mixed),
                PickViews("Level 3", "Level 5", "Level 6", "Section 1"),
                Ok,
                f =>
                {
                    // Turns on grouping views by type in the rule form before pressing OK.
                    Control<CheckBox>(f, "checkBoxGroupViewsByType").Checked = true;
                    Press(f, "buttonOK");
                },
                Ok,
                Ok,
                Ok);

            Assert.Equal(Result.Succeeded, result);
            // Sheets that do not exist are dropped; all four chosen views must appear across A103
            // to A105, each exactly once.
            var placed = new[] { "A103", "A104", "A105" }.Select(model.Sheet).Where(x => x != null).SelectMany(x => model.Placed(x).Keys);
            Assert.Equal(new[] { "Level 3", "Level 5", "Level 6", "Section 1" }, placed.OrderBy(n => n));
        }

        private static Action<Form> Rules(params (string Name, object Value)[] values) => f =>
        {
            // Sets the Value cell of each row whose Name matches one of the pairs; names with no
            // matching row are ignored, and the form is then confirmed.
            foreach (DataGridViewRow row in ((FormRuleParameters)f).dgData.Rows)
                foreach (var value in values.Where(v => v.Name == (string)row.Cells["Name"].Value))
                    row.Cells["Value"].Value = value.Value;
            Ok(f);
        };

        /// <summary>
        /// Picks the rows of the viewports browser that show the given views, then presses the tool.
        /// </summary>
        private static Action<Form> ViewportsTool(string button, params View[] views) => f =>
        {
            // Selects the rows whose element is a viewport showing one of the given views.
            SelectRows(((BrinoNo.Revit.Extentions.Common.Controls.FormModifyElementsGroupingByParameters)f).elementBrowser.bidBrowser.dataGridView,
                r => views.Any(v => RowElement(r) is Viewport vp && vp.ViewId == v.Id));
            PressLater(f, button);
        };

        [Fact]
        public void CatalogueListsTheAddOnsOfTheChosenCategory()
        {
            // The catalogue control is tested on its own, with no model.
            var catalogue = new UserControlT4R();
            catalogue.FillT4R("BIM");
            catalogue.comboBoxCategories.SelectedItem = "Fast Documentation";

            // The first category entry is All Categories; after choosing Fast Documentation the
            // panel holds exactly these six tiles, by control name and in this order.
            Assert.Equal("All Categories", catalogue.comboBoxCategories.Items[0]);
            Control[] items = catalogue.flowLayoutPanelForToolsAdds.Controls.Cast<Control>().ToArray();
            Assert.Equal(new[] { "DynamicLegend", "Excel2Revit", "QuickDimension", "QuickTable", "SmartSheets", "SortMark" }, items.Select(c => c.Name));
            Control sheets = items.Single(c => c.Name == "SmartSheets");
            // The SmartSheets tile shows its display name and has an image.
            Assert.Equal("Smart Sheets", sheets.Controls["labelName"].Text);
            Assert.NotNull(sheets.Controls.OfType<PictureBox>().Single().Image);

            // Refilling for products replaces the tiles, and the free add-ons category lists just
            // these two.
            catalogue.FillT4R("products");
            catalogue.comboBoxCategories.SelectedItem = "T4R Free Add-ons";
            Assert.Equal(new[] { "CutOpeningLT", "SmartBrowserFree" }, catalogue.flowLayoutPanelForToolsAdds.Controls.Cast<Control>().Select(c => c.Name));
        }

        [Fact]
        public void SheetParametersAreBoundToViewsOnceAndTheUsersParameterFileIsKept()
        {
            var model = new SheetsModel();
            // A user's shared parameter file is set first, and the test expects it to be set again
            // after the command.
            model.Doc.Application.SharedParametersFilename = "user-parameters.txt";
            string message = null;
            // The message box text is read before the box is confirmed with OK.
            List<string> shown = model.Run("CommandCreateParameters", out Result result, f => { message = MessageText(f); Ok(f); });

            Assert.Equal(new[] { "MessageBoxForm" }, shown);
            Assert.Equal(Result.Succeeded, result);
            foreach (string name in new[] { "MainView", "TitleOnSheet" })
                Assert.Equal(SpecTypeId.Boolean.YesNo, model.Plans[2].LookupParameter(name).Definition.GetDataType());
            // On the first run neither parameter existed, so the list after "exist already:" is
            // empty and both are reported as created.
            Assert.Contains("exist already:  - ", message);
            Assert.Contains("created: MainView, TitleOnSheet", message);
            Assert.Equal("user-parameters.txt", model.Doc.Application.SharedParametersFilename);

            // The second run finds both and reports them as existing, so they are bound only once.
            model.Run("CommandCreateParameters", out result, f => { message = MessageText(f); Ok(f); });
            Assert.Contains("exist already: MainView, TitleOnSheet", message);
        }

        [Fact]
        public void DuplicatedSheetGetsCopiesOfTheTemplateViewsInTheirPlaces()
        {
            var model = new SheetsModel();
            model.Change(() =>
            {
                // A schedule placed on the template at (2, 1) checks that duplication carries
                // schedules as well.
                var schedule = model.Doc.AddElement(new ViewSchedule());
                schedule.SetNameInternal("Door Schedule");
                ScheduleSheetInstance.Create(model.Doc, model.Template.Id, schedule.Id, new XYZ(2, 1, 0));
            });
            // Duplicates with views copied and a count of 1; the answers after that accept each
            // form that follows.
            List<string> shown = model.Run("cManageSheets", out Result result,
                SheetsTool("buttonDuplicateSheet", model.Template),
                Rules(("DuplicateViews", true), ("ViewCount", "1")),
                Ok,
                Ok,
                Ok);

            Assert.Equal(new[] { "FormManageSheeets", "FormRuleParameters", "NewSheetsParameters", "MessageBoxForm", "FormManageSheeets" }, shown);
            Assert.Equal(Result.Succeeded, result);
            Dictionary<string, XYZ> template = model.Placed(model.Template), placed = model.Placed(model.Sheet("A102"));
            // Copies are named after their source with (1) and keep the template's viewport
            // centres.
            Assert.Equal(new[] { "Level 1(1)", "Level 2(1)" }, placed.Keys.OrderBy(n => n));
            Assert.True(template["Level 1"].IsAlmostEqualTo(placed["Level 1(1)"]));
            Assert.True(template["Level 2"].IsAlmostEqualTo(placed["Level 2(1)"]));
            ScheduleSheetInstance schedulePlaced = new FilteredElementCollector(model.Doc, model.Sheet("A102").Id).OfClass(typeof(ScheduleSheetInstance)).Cast<ScheduleSheetInstance>().Single();
            // The copied sheet holds the same schedule, not a renamed copy, at the same point.
            Assert.Equal("Door Schedule", model.Doc.GetElement(schedulePlaced.ScheduleId).Name);
            Assert.True(new XYZ(2, 1, 0).IsAlmostEqualTo(schedulePlaced.Point));
        }

        [Fact]
        public void SheetsAreNamedAfterTheirViewAndTheScaleColumnListsTheViewScales()
        {
            var model = new SheetsModel();
            ViewSheet single = null;
            model.Change(() =>
            {
                // Sheet A103 holds only the Level 3 plan.
                single = model.NewSheet("A103", "Unnamed");
                Viewport.Create(model.Doc, single.Id, model.Plans[2].Id, new XYZ(1, 1, 0));
                // Sets Level 2 to scale 50; the expected text shows Level 1 at 1:100.
                model.Plans[1].Scale = 50;
                foreach (ViewSheet sheet in new[] { model.Template, single })
                    sheet.AddParameter(new InternalDefinition("Scales", BuiltInParameter.INVALID, null, null), StorageType.String, string.Empty);
            });
            List<string> shown = model.Run("cManageSheets", out Result result,
                SheetsTool("buttonRenameByView", model.Template, single),
                f =>
                {
                    // Within the same answer, the template's Scales cell is made current, the
                    // update is pressed, and the manager is closed with OK.
                    DataGridView grid = ((FormManageSheeets)f).elementBrowser.bidBrowser.dataGridView;
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => RowElement(r) == model.Template).Cells["Scales"];
                    Press(f, "buttonUpdateSheetsScaleParameters");
                    Ok(f);
                });

            Assert.Equal(new[] { "FormManageSheeets", "FormManageSheeets" }, shown);
            Assert.Equal(Result.Succeeded, result);
            // Each sheet is renamed after its view, so the template becomes Level 1 and A103
            // becomes Level 3.
            Assert.Equal("Level 1", model.Template.Name);
            Assert.Equal("Level 3", single.Name);
            // The scales of the template's two views are joined with a comma and a space.
            Assert.Equal("1:100, 1:50", model.Template.LookupParameter("Scales").AsString());
        }

        [Fact]
        public void ViewportsArePlacedOnAnExistingSheetAsCopiesOfTheirViews()
        {
            var model = new SheetsModel();
            // Creates the empty sheet A105 to place views on.
            model.Change(() => model.NewSheet("A105", "Empty"));
            // Places Level 2's viewport on an existing sheet: the answers accept the rules, pick
            // A105 in the sheet list and accept the message.
            List<string> shown = model.Run("cManageViewports", out Result result,
                ViewportsTool("buttonPlaceOnExistingSheets", model.Plans[1]),
                Ok,
                f =>
                {
                    SelectRows(((FormShowData)f).dataGrid, r => ((SheetInfo)r.Cells["SheetInfo"].Value).SheetNumber == "A105");
                    Ok(f);
                },
                Ok);

            Assert.Equal(new[] { "FormModifyElementsGroupingByParameters", "FormRuleParameters", "FormShowData", "MessageBoxForm" }, shown);
            Assert.Equal(Result.Succeeded, result);
            Dictionary<string, XYZ> placed = model.Placed(model.Sheet("A105"));
            // A copy of Level 2 is placed on A105 at the centre the view has on the template.
            Assert.Equal(new[] { "Level 2(1)" }, placed.Keys);
            Assert.True(model.Placed(model.Template)["Level 2"].IsAlmostEqualTo(placed["Level 2(1)"]));
        }

        [Fact]
        public void NewViewportsGoOnTheSheetChosenForEachView()
        {
            var model = new SheetsModel();
            model.Change(() => model.NewSheet("A105", "Empty"));
            List<string> shown = model.Run("cManageViewports", out Result result,
                ViewportsTool("buttonPlaceNewViewports", model.Plans[0]),
                Ok,
                PickViews("Level 4"),
                f =>
                {
                    // The single mapping row sends Level 4 to A105, written as the sheet's number
                    // and name the way the column shows them.
                    Control<DataGridView>(f, "mapGrid").Rows[0].Cells["SheetColumn"].Value = "A105 - Empty";
                    Press(f, "okButton");
                },
                Ok);

            Assert.Equal(new[] { "FormModifyElementsGroupingByParameters", "FormRuleParameters", "FormShowData", "ViewSheetForm_New", "MessageBoxForm" }, shown);
            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { "Level 4" }, model.Placed(model.Sheet("A105")).Keys);
        }

        [Fact]
        public void ReplacingByAllViewsPutsThePickedViewInPlaceOfTheTemplateViewport()
        {
            var model = new SheetsModel();
            XYZ first = model.Placed(model.Template)["Level 1"];
            // Replaces views using all viewports with the old viewport deleted; in the map, row
            // 1's View1 cell is set to Level 3 as a plain view with Action None.
            List<string> shown = model.Run("cManageViewports", out Result result,
                ViewportsTool("buttonUsingAllViewports", model.Plans[0]),
                Rules(("DeleteViewport", true)),
                f =>
                {
                    DataGridView map = Control<DataGridView>(f, "dgMap");
                    var column = (DataGridViewComboBoxColumn)map.Columns["View1"];
                    map.Rows[1].Cells["View1"].Value = column.Items.Cast<ViewInfo>().First(v => v.Name == "Level 3" && v.Action == ViewInfo.ViewInfoAction.None);
                    Press(f, "buttonOK");
                },
                Ok);

            Assert.Equal(new[] { "FormModifyElementsGroupingByParameters", "FormRuleParameters", "FormViewAllMapping", "MessageBoxForm" }, shown);
            Assert.Equal(Result.Succeeded, result);
            Dictionary<string, XYZ> placed = model.Placed(model.Template);
            Assert.Equal(new[] { "Level 2", "Level 3" }, placed.Keys.OrderBy(n => n));
            // Level 3 takes Level 1's centre, and Level 1 is no longer on the template.
            Assert.True(first.IsAlmostEqualTo(placed["Level 3"]));
        }

        [Fact]
        public void APlacedDependentViewIsDuplicatedAsAnotherDependentOfItsParent()
        {
            var model = new SheetsModel();
            // ViewManager is used directly, so the static application is set first.
            BrinoNo.Revit.SmartSheets.Classes.CommonUiApplication.Application = model.UiApp;
            using (var t = new Transaction(model.Doc, "Dependent"))
            {
                t.Start();
                // Creates a dependent of Level 1's plan, cropped to its left half from x = -30 to
                // 0.
                var part = (View)model.Doc.GetElement(model.Plans[0].Duplicate(ViewDuplicateOption.AsDependent));
                part.Name = "Level 1 - Part A";
                part.CropBox = new BoundingBoxXYZ { Min = new XYZ(-30, -20, 0), Max = new XYZ(0, 20, 0) };
                View copy = new ViewManager().DuplicateView(part);
                t.Commit();

                // The copy is named with (1), depends on the same parent (which now has two
                // dependents) and keeps its crop edge at x = 0.
                Assert.Equal("Level 1 - Part A(1)", copy.Name);
                Assert.Equal(model.Plans[0].Id, copy.GetPrimaryViewId());
                Assert.Equal(2, model.Plans[0].GetDependentViewIds().Count);
                Assert.Equal(0, copy.CropBox.Max.X);
            }
        }

        [Fact]
        public void AScheduleIsDuplicatedAndListedThoughItHasNoTitleOnSheet()
        {
            var model = new SheetsModel();
            BrinoNo.Revit.SmartSheets.Classes.CommonUiApplication.Application = model.UiApp;
            using (var t = new Transaction(model.Doc, "Schedule"))
            {
                t.Start();
                var schedule = model.Doc.AddElement(new ViewSchedule());
                schedule.SetNameInternal("Door Schedule");
                // A text parameter on the schedule checks that parameter values are copied.
                schedule.AddParameter(new InternalDefinition("Checked By", BuiltInParameter.INVALID, null, null), StorageType.String, "J. Smith");
                View copy = new ViewManager().DuplicateView(schedule);
                t.Commit();

                // The returned copy must be the same object the document holds under its id.
                Assert.Same(copy, model.Doc.GetElement(copy.Id));
                Assert.Equal("Door Schedule(1)", copy.Name);
                Assert.Equal("J. Smith", copy.LookupParameter("Checked By").AsString());
                // A schedule has no title on sheet, so GetInfo gives an empty string.
                Assert.Equal("", ViewManager.GetInfo(copy).TitleOnSheet);
            }
        }

        [Fact]
        public void ANewSheetTakesTheNextFreeNumberAndAPlacedViewIsDuplicatedForIt()
        {
            var model = new SheetsModel();
            // A102 is taken, so the next free number is A103.
            model.Change(() => model.NewSheet("A102", "Sections"));
            List<string> shown = model.Run("cManageSheets", out Result result,
                SheetsTool("buttonCreateNewSheets", model.Template),
                f =>
                {
                    // Unchecking this also lists views already on sheets, so Level 1 can be
                    // picked.
                    Control<CheckBox>(f, "checkBoxOnlyNotSelectedViews").Checked = false;
                    PickViews("Level 1", "Level 3")(f);
                },
                Ok,
                f => Press(f, "buttonOK"),
                Ok,
                Ok,
                Ok);

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(7, shown.Count);
            Dictionary<string, XYZ> placed = model.Placed(model.Sheet("A103"));
            // Level 1 is already on the template, so a copy named Level 1(1) goes on A103, while
            // Level 3 is placed as it is; the template keeps Level 1.
            Assert.Equal(new[] { "Level 1(1)", "Level 3" }, placed.Keys.OrderBy(n => n));
            Assert.Contains("Level 1", model.Placed(model.Template).Keys);
        }

        [Fact]
        public void CancelInTheSettingsMakesNoSheet()
        {
            var model = new SheetsModel();
            // Cancels in the rules form, then again in the manager when it is shown again.
            List<string> shown = model.Run("cManageSheets", out Result result,
                SheetsTool("buttonCreateNewSheets", model.Template),
                PickViews("Level 3"),
                f => { f.DialogResult = DialogResult.Cancel; f.Close(); },
                f => { f.DialogResult = DialogResult.Cancel; f.Close(); });

            Assert.Equal(new[] { "FormManageSheeets", "FormShowData", "FormRuleParameters", "FormManageSheeets" }, shown);
            Assert.NotEqual(Result.Succeeded, result);
            // Only the template sheet remains, and logging is off.
            Assert.Single(new FilteredElementCollector(model.Doc).OfClass(typeof(ViewSheet)));
            Assert.False(BrinoNo.Revit.SmartSheets.Classes.SheetManager.Logging);
        }

        [Fact]
        public void TheShortSettingsOpenWithTheirDefaultsWhenNoneAreSavedYet()
        {
            // Deleting the saved mini settings makes the form open with its defaults.
            BrinoNo.Utilities.AppDomainUtils.ApplicationData.DeleteFile("RuleParameters_SmartSheetsMini.xml");
            var config = new SheetGeneratorInfo();
            DialogResult answer = DialogResult.None;
            // Only Scale is set in the form, so ViewTemplate keeps its default of false.
            List<string> shown = AnswerDialogs(() => answer = UtilitiesSS.GetRuleParametersMini(ref config, out _), Rules(("Scale", true)));

            Assert.Equal(new[] { "FormRuleParameters" }, shown);
            Assert.Equal(DialogResult.OK, answer);
            Assert.True(config.Scale);
            Assert.False(config.ViewTemplate);
        }
    }
}
