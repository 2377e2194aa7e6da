/*
 * Drives the smart-assembly commands end to end against an in-memory Revit project. Each test
 * builds its elements in transactions, saves configurations into a temporary settings folder of
 * its own, and sets a selection. It then runs a command through Run with scripted dialog answers
 * and asserts on the assemblies, views, sheets, parameters and dialog texts that result. The field
 * initializers take their snapshots before the constructor changes anything. These are the
 * environment variable, the two AppDomain data slots and the global flag, and Dispose puts them
 * back before deleting the folder. Because static state is shared this way, each test depends on
 * that restore to leave the next one a clean process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.BIDGUI.BIDTreeBuilder.Core;
using BrinoNo.Revit.Extentions.BIDGUI.ElementViewController;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using BrinoNo.Revit.SmartAssemblies.Commands;
using BrinoNo.Revit.SmartAssemblies.Commands.Rebar;
using BrinoNo.Revit.SmartAssemblies.Resources;
using BrinoNo.Revit.SmartAssemblies.ShowAssembliesManager;
using BrinoNo.Revit.SmartAssemblies.TMP.Rebars.Options;
using Xunit;
using static BrinoNo.Tests.TestUser;
using Core = BrinoNo.Revit.SmartAssemblies.ExternalCommands.Init.Core;
using Selection = Autodesk.Revit.UI.Selection.Selection;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Tests
{
    /// <summary>
    /// A project with a level, a plan of it, the view type of sections, a wall type and beams
    /// (1 ft wide, 2 ft high) along X; the tool's settings in a folder of their own, which the
    /// tool is pointed at by the setup its caller hands in. Each tool starts as the documentation
    /// panel starts it, behind the licence check.
    /// </summary>
    public class SmartAssembliesCommandsTests : IDisposable
    {
        /// <summary>
        /// The AppDomain data slot that holds the root folder of the tool's settings; Configuration
        /// and Run write it, and Dispose puts back the value found at construction.
        /// </summary>
        private const string RootKey = "ApplicationData_ConfigsRootPath";
        private const string SubProductKey = "ApplicationData_SubProductDOC2";
        /// <summary>
        /// A new GUID per test instance, so concurrent or leftover runs never share a settings
        /// folder; the folder itself is made only when something writes to it.
        /// </summary>
        private readonly string _settings = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));
        private readonly string _xdgConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly object _root = AppDomain.CurrentDomain.GetData(RootKey);
        private readonly object _subProduct = AppDomain.CurrentDomain.GetData(SubProductKey);
        /// <summary>
        /// These snapshots are taken when the fields initialize, before the constructor or any test
        /// changes the values, so Dispose can restore exactly what the process had before.
        /// </summary>
        private readonly bool _isSmartAssemblies = GLOBAL_SETTINGS.IsSmartAssemblies;
        private readonly Document _doc = new Document("Assemblies", "");
        private readonly UIApplication _uiApp;
        private Level _level;
        private View _plan;
        private WallType _wallType;
        private FamilySymbol _beamType;

        public SmartAssembliesCommandsTests()
        {
            // Points the config home at the temporary folder, so settings written while the tool
            // runs land there and not in the real user profile.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _settings);
            var application = new Autodesk.Revit.ApplicationServices.Application();
            application.Activate(_doc);
            _uiApp = new UIApplication(application);
            // The pick queue is static, so picks left over from a previous test would otherwise be
            // handed to this one.
            Selection.Picks.Clear();
            // All setup elements are created in a single transaction; the lambda returns 0 only
            // because Change needs a result type.
            Change(() =>
            {
                _level = Level.Create(_doc, 0);
                _plan = _doc.AddElement(new ViewPlan { LevelId = _level.Id });
                _plan.SetNameInternal("Level 1");
                _doc.AddElement(new ViewFamilyType { ViewFamily = ViewFamily.Section }).SetNameInternal("Section");
                _wallType = _doc.AddElement(new WallType());
                _wallType.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, 1.0);
                _beamType = TestUser.BeamType(_doc);
                return 0;
            });
            // The active view is set after the transaction commits, because the plan must already
            // exist in the document to become active.
            _doc.ActiveView = _plan;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _xdgConfigHome);
            AppDomain.CurrentDomain.SetData(RootKey, _root);
            AppDomain.CurrentDomain.SetData(SubProductKey, _subProduct);
            GLOBAL_SETTINGS.IsSmartAssemblies = _isSmartAssemblies;
            // DocumentStatic is cleared instead of restored, so that no later test sees this
            // test's document through the global settings.
            GLOBAL_SETTINGS.DocumentStatic = null;
            // The cache is refreshed only after the root slot has been restored, so it is rebuilt
            // from the original settings and not from the temporary folder about to be deleted.
            SmartAssembliesCache.RefreshDimensioningConfigsCache();
            // The folder may never have been created, because only some tests write settings, so
            // it is checked before being deleted recursively.
            if (Directory.Exists(_settings)) Directory.Delete(_settings, true);
        }

        private T Change<T>(Func<T> change) => TestUser.InTransaction(_doc, change);

        /// <summary>
        /// With no host, HostId is set to InvalidElementId and not left unset, so a hosted beam and
        /// a free beam differ only in this property.
        /// </summary>
        private FamilyInstance AddBeam(double y, double length, Element host = null) => Change(() =>
        {
            var beam = TestUser.Beam(_doc, _level, _beamType, 0, y, length);
            beam.HostId = host?.Id ?? ElementId.InvalidElementId;
            return beam;
        });

        /// <summary>
        /// Each wall runs 10 ft along X at the given y, uses the shared wall type (1 ft wide), and
        /// sits on the shared level.
        /// </summary>
        private Wall AddWall(double y) => Change(() =>
        {
            var wall = _doc.AddElement(new Wall());
            wall.SetTypeIdInternal(_wallType.Id);
            wall.LevelId = _level.Id;
            wall.Location = new LocationCurve(Line.CreateBound(new XYZ(0, y, 0), new XYZ(10, y, 0)));
            return wall;
        });

        /// <summary>
        /// A smart assembly configuration kept in the tool's settings, making views of the kinds.
        /// </summary>
        private DefaultWorkShopmanager Configuration(string name, params RevitAssemblyViewType[] kinds)
        {
            var configuration = new DefaultWorkShopmanager { ConfigurationName = name };
            // The flag restricts detail views to the primary assembly instance; the manager test
            // relies on it, because the copies it adds get no views.
            configuration.AssemblyViewsConfig.CreateDetailViewsOnlyForPrimaryAssembly = true;
            foreach (var kind in kinds)
                configuration.AssemblyViewsConfig.AssemblyViewConfigItems.Add(new SmartViewConfigItem(kind, false, kind.ToString()));
            // The root slot is set just before saving, so the repository writes the configuration
            // under the temporary folder.
            AppDomain.CurrentDomain.SetData(RootKey, _settings);
            AssemblyViewConfigRepository.GetRepository(_doc).Save(configuration);
            return configuration;
        }

        /// <summary>
        /// Starts the tool as its caller does, but behind the licence check; the tool's setup points
        /// it at the settings. The dialogs shown get the answers; what they say is noted.
        /// </summary>
        private Result Run(SmartAssembliesCommand command, List<string> said, IEnumerable<Element> selected, params Action<Form>[] answers)
        {
            // The command reads its selection from the active UI document, so the selection is set
            // on it before the command starts.
            _uiApp.ActiveUIDocument.Selection.SetElementIds(selected.Select(x => x.Id).ToList());
            // The slot is cleared here so that only the setup callback passed to Core can set it
            // again. If the command reached the settings without running that setup, it would fail
            // to find them.
            AppDomain.CurrentDomain.SetData(RootKey, null);
            var core = new Core(_uiApp, command, () => AppDomain.CurrentDomain.SetData(RootKey, _settings));
            // Three Note answers follow the given ones. The first three dialogs nobody answered
            // have their text added to said, and AnswerDialogs cancels any dialog after that. The
            // tool's console output is captured and thrown away.
            CaptureConsole(() => AnswerDialogs(core.StartWithProtection, answers.Concat(Enumerable.Repeat(Note(said), 3)).ToArray()));
            return core.Result;
        }

        private Result Run(SmartAssembliesCommand command, List<string> said, params Element[] selected) => Run(command, said, selected, new Action<Form>[0]);

        /// <summary>
        /// Flattens the control tree depth-first, each parent before its children, so First() below
        /// picks the first matching control in that order.
        /// </summary>
        private static IEnumerable<Control> Controls(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        /// <summary>
        /// Chooses the item of the list or combo box, types the text (when given) and presses OK.
        /// </summary>
        private static Action<Form> Answer(string item, string text = null) => form =>
        {
            var list = Controls(form).OfType<ListControl>().First();
            // Only a ListBox or a ComboBox is expected; any other ListControl makes the cast
            // throw. Answer(null, ...) selects null, so the list keeps nothing chosen.
            if (list is ListBox box) box.SelectedItem = item; else ((ComboBox)list).SelectedItem = item;
            if (text != null) Controls(form).OfType<TextBox>().First().Text = text;
            form.DialogResult = DialogResult.OK;
            form.Close();
        };

        private List<AssemblyInstance> Assemblies() => new FilteredElementCollector(_doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToList();

        /// <summary>
        /// The names are sorted so that the comparisons do not depend on the order in which the
        /// views were created.
        /// </summary>
        private static List<string> Names(IEnumerable<View> views) => views.Select(x => x.Name).OrderBy(x => x).ToList();

        private List<View> ViewsOf(Element host) => DetailViewMakeshiftAssemblyUtils.GetHostViews(host);

        [Fact]
        public void SelectedElementsAreAssembledByTheConfigurationChosenLastWhoseViewsAreMadeTurnedAndRemadeOnTheMainInstance()
        {
            // Two configurations are saved and Beams is then made the default, so the new assembly
            // must take its name and views from Beams even though Walls was saved later.
            var beams = Configuration("Beams", RevitAssemblyViewType.ElevationFront, RevitAssemblyViewType.Section);
            beams.AssemblyViewsConfig.ViewSectionRotationType = ViewSectionRotation.Rotate180;
            // The configuration is saved again because Configuration already saved it before the
            // rotation was set.
            AssemblyViewConfigRepository.GetRepository(_doc).Save(beams);
            Configuration("Walls", RevitAssemblyViewType.ElevationFront);
            AssemblyViewConfigRepository.GetRepository(_doc).SetDefaultConfiguration("Beams");
            var first = AddBeam(0, 10);
            var second = AddBeam(5, 10);
            var said = new List<string>();

            Assert.Equal(Result.Succeeded, Run(new cCreateAssembly(), said, first, second));

            var assembly = Assemblies().Single();
            Assert.Equal("Beams", assembly.AssemblyTypeName);
            // Member ids are sorted by integer value so the check does not depend on the order the
            // assembly returns them in.
            Assert.Equal(new[] { first.Id, second.Id }, assembly.GetMemberIds().OrderBy(x => x.IntegerValue));
            Assert.Equal("Beams", AssemblyInfo.Get(assembly).ConfigurationName);
            Assert.Equal(new[] { "Beams - ElevationFront", "Beams - Section" }, Names(ViewsOf(assembly)));
            var section = (ViewSection)ViewsOf(assembly).Single(x => x.Name == "Beams - Section");
            // The section is turned upside down, as the configuration says.
            Assert.True(section.UpDirection.IsAlmostEqualTo(XYZ.BasisZ.Negate()));
            Assert.Empty(said);

            // A second assembly of the configuration is named apart; updating remakes a deleted
            // view and leaves the turn of the section as it was.
            var third = AddBeam(10, 10);
            // The third beam is assembled on its own under the same configuration, and its type
            // name gets the suffix " 1" so it stays distinct from "Beams".
            Run(new cCreateAssembly(), said, third);
            Assert.Equal(new[] { "Beams", "Beams 1" }, Assemblies().Select(x => x.AssemblyTypeName).OrderBy(x => x));
            Change(() => _doc.Delete(ViewsOf(assembly).Single(x => x.Name == "Beams - ElevationFront").Id));
            // Updating is started with a member beam selected and not the assembly itself. The
            // view deleted on the line above must come back, and the surviving section must keep
            // its identity and its upside-down turn.
            Assert.Equal(Result.Succeeded, Run(new cUpdateAssembly(), said, first));
            Assert.Equal(new[] { "Beams - ElevationFront", "Beams - Section" }, Names(ViewsOf(assembly)));
            Assert.True(section.IsValidObject);
            Assert.True(section.UpDirection.IsAlmostEqualTo(XYZ.BasisZ.Negate()));

            // Recalculating makes the views anew.
            Assert.Equal(Result.Succeeded, Run(new cUpdateRecalculate(), said, assembly));
            // Recalculating deletes the old views, so the section held from before is no longer
            // valid. The new section still follows the Rotate180 setting.
            Assert.False(section.IsValidObject);
            Assert.Equal(new[] { "Beams - ElevationFront", "Beams - Section" }, Names(ViewsOf(assembly)));
            Assert.True(ViewsOf(assembly).Single(x => x.Name == "Beams - Section").UpDirection.IsAlmostEqualTo(XYZ.BasisZ.Negate()));
            Assert.Empty(said);
        }

        [Fact]
        public void UpdateMakesTheViewsOfAnAssemblyThatHasNoneYet()
        {
            Configuration("Beams", RevitAssemblyViewType.ElevationFront, RevitAssemblyViewType.Section);
            var beam = AddBeam(0, 10);
            var said = new List<string>();
            Run(new cCreateAssembly(), said, beam);
            var assembly = Assemblies().Single();
            // Every view of the assembly is deleted at once, leaving an assembly with no views at
            // all for the update to start from.
            Change(() => _doc.Delete(ViewsOf(assembly).Select(x => x.Id).ToList()));

            Assert.Equal(Result.Succeeded, Run(new cUpdateAssembly(), said, beam));
            Assert.Equal(new[] { "Beams - ElevationFront", "Beams - Section" }, Names(ViewsOf(assembly)));
        }

        [Fact]
        public void AnAssemblyChangedToAnotherConfigurationIsMadeByItAndNewAssembliesTooUntilDisassembled()
        {
            Configuration("Beams", RevitAssemblyViewType.ElevationFront, RevitAssemblyViewType.Section);
            Configuration("Fronts", RevitAssemblyViewType.ElevationFront);
            var beam = AddBeam(0, 10);
            var said = new List<string>();
            Run(new cCreateAssembly(), said, beam);
            var assembly = Assemblies().Single();

            // The dialog's list item "Fronts" is chosen. The assembly moves to that configuration,
            // and the configuration becomes the repository's default.
            Assert.Equal(Result.Succeeded, Run(new cChangeWDCTo(), said, new[] { beam }, Answer("Fronts")));

            Assert.Equal("Fronts", AssemblyInfo.Get(assembly).ConfigurationName);
            // Only the front elevation remains, since Fronts makes no section. The view keeps the
            // prefix "Beams", which comes from the assembly type name and not from the
            // configuration name.
            Assert.Equal(new[] { "Beams - ElevationFront" }, Names(ViewsOf(assembly)));
            Assert.Equal("Fronts", AssemblyViewConfigRepository.GetRepository(_doc).GetDefaultConfiguration().ConfigurationName);

            // An assembly with a configuration of its own is taken back to the default one.
            Change(() =>
            {
                // Configuration("Own") also saves Own to the settings folder before it is stored
                // as the instance's own configuration.
                new AssemblyInfo { InstanceConfiguration = new AssemblyInstanceConfiguration { Configuration = Configuration("Own", RevitAssemblyViewType.Section) } }.PersistOn(assembly);
                return 0;
            });
            // The instance configuration is removed, and the views are rebuilt by the current
            // default, Fronts, so the section made by Own does not remain.
            Assert.Equal(Result.Succeeded, Run(new cUpdateByDefaultConfiguration(), said, assembly));
            Assert.Null(AssemblyInfo.GetInstanceConfiguration(assembly));
            Assert.Equal(new[] { "Beams - ElevationFront" }, Names(ViewsOf(assembly)));

            // The views are captured before disassembly, because afterwards the assembly no longer
            // exists to look them up from.
            var views = ViewsOf(assembly);
            Assert.Equal(Result.Succeeded, Run(new cDissasemble(), said, beam));
            Assert.Empty(Assemblies());
            Assert.Equal(ElementId.InvalidElementId, beam.AssemblyInstanceId);
            Assert.All(views, x => Assert.False(x.IsValidObject));
            Assert.Empty(said);
        }

        [Fact]
        public void EachElementOfTheChosenCategoryIsAssembledWithTheElementsItHosts()
        {
            // No view kinds are given, so automatic assembly is checked without any views being
            // made.
            Configuration("Walls");
            var wall = AddWall(0);
            var otherWall = AddWall(20);
            var hosted = AddBeam(0, 5, wall);
            var free = AddBeam(40, 5);
            var rebar = Change(() =>
            {
                var bar = _doc.AddElement(new Rebar(new[] { Line.CreateBound(new XYZ(0, 0, 1), new XYZ(10, 0, 1)) }));
                bar.HostId = wall.Id;
                return bar;
            });
            var said = new List<string>();

            // The selection is empty and the dialog's list item "Walls" is chosen. Every wall
            // becomes an assembly together with the elements whose host it is, while the free beam
            // stays out.
            Assert.Equal(Result.Succeeded, Run(new cAutoCreateAssembly(), said, new Element[0], Answer("Walls")));

            // Keying by member count works only because the two counts differ: 3 for the first
            // wall with its beam and rebar, 1 for the bare wall.
            var assemblies = Assemblies().ToDictionary(x => x.GetMemberIds().Count);
            Assert.Equal(new[] { 1, 3 }, assemblies.Keys.OrderBy(x => x));
            Assert.All(assemblies.Values, x => Assert.Equal(new ElementId(BuiltInCategory.OST_Walls), x.NamingCategoryId));
            Assert.Equal(new[] { wall.Id, hosted.Id, rebar.Id }, assemblies[3].GetMemberIds().OrderBy(x => x.IntegerValue));
            Assert.Equal(otherWall.Id, assemblies[1].GetMemberIds().Single());
            Assert.Equal(ElementId.InvalidElementId, free.AssemblyInstanceId);
            Assert.Equal(new[] { "Walls", "Walls 1" }, Assemblies().Select(x => x.AssemblyTypeName).OrderBy(x => x));
        }

        [Fact]
        public void NothingIsAssembledWithoutASelectionOrWithAnElementThatCannotJoinAnAssembly()
        {
            Configuration("Beams", RevitAssemblyViewType.ElevationFront);
            var beam = AddBeam(0, 10);
            var assembled = AddBeam(5, 10);
            var said = new List<string>();
            // This beam is put in an assembly first, so the next create must reject it as already
            // assembled.
            Run(new cCreateAssembly(), said, assembled);

            // With nothing selected the command cancels, and its message is the first entry in
            // said.
            Assert.Equal(Result.Cancelled, Run(new cCreateAssembly(), said));
            // The message lists only the elements that cannot join, in selection order: the beam
            // already assembled and the level. The free beam is not listed, and nothing is
            // assembled because one bad element fails the whole run.
            Assert.Equal(Result.Failed, Run(new cCreateAssembly(), said, beam, assembled, _level));
            // This beam belongs to no assembly, so updating finds nothing to update and cancels.
            Assert.Equal(Result.Cancelled, Run(new cUpdateAssembly(), said, beam));

            Assert.Single(Assemblies());
            Assert.Equal(ElementId.InvalidElementId, beam.AssemblyInstanceId);
            Assert.Equal(new[]
            {
                "Select the elements to assemble first.",
                "These elements cannot be part of an assembly: " + assembled.Id.IntegerValue + ", " + _level.Id.IntegerValue
                    + ". An assembly is made of model elements that belong to no other assembly.",
                "Select the assemblies, or elements of them, first."
            }, said);
        }

        [Fact]
        public void AnAssemblyTypeKeepsAConfigurationOfItsOwnThatCanBeSavedUnderANewName()
        {
            Configuration("Beams", RevitAssemblyViewType.ElevationFront);
            var first = AddBeam(0, 10);
            var said = new List<string>();
            Run(new cCreateAssembly(), said, first);
            var assembly = Assemblies().Single();
            var second = Change(() =>
            {
                // A second instance of the same type is added directly, with no members, and
                // carries the configuration name Beams.
                var copy = _doc.AddElement(new AssemblyInstance { AssemblyTypeName = "Beams" });
                new AssemblyInfo { ConfigurationName = "Beams" }.PersistOn(copy);
                return copy;
            });

            Assert.Equal(Result.Succeeded, Run(new cModifyByInstance(), said, first));

            // Running on one member's assembly gives the configuration to every instance of the
            // type, including the added copy.
            Assert.All(new[] { assembly, second }, x => Assert.Equal("Beams", AssemblyInfo.GetInstanceConfiguration(x).Configuration.ConfigurationName));

            // The text box receives "Kept" and the list gets no selection. Saving from the copy
            // renames the configuration on every instance of the type.
            Assert.Equal(Result.Succeeded, Run(new cSaveConfigurationFromAssembly(), said, new[] { second }, Answer(null, "Kept")));

            var kept = AssemblyViewConfigRepository.GetRepository(_doc).GetConfiguration("Kept");
            Assert.Equal(new[] { "ElevationFront" }, kept.AssemblyViewsConfig.AssemblyViewConfigItems.Select(x => x.ViewName));
            Assert.All(new[] { assembly, second }, x => Assert.Equal("Kept", AssemblyInfo.Get(x).ConfigurationName));
            Assert.Empty(said);
        }

        [Fact]
        public void TheSheetOfTheSelectedAssemblysTypeIsMadeTheActiveViewWhenItHasOne()
        {
            var configuration = Configuration("Beams", RevitAssemblyViewType.ElevationFront);
            var beam = AddBeam(0, 10);
            var said = new List<string>();
            Run(new cCreateAssembly(), said, beam);

            // No title block exists yet, so updating has produced no sheet, and opening it fails
            // with a message naming the assembly type.
            Assert.Equal(Result.Failed, Run(new cOpenAssemblySheetView(), said, beam));
            Assert.Equal(new[] { "The assembly Beams has no sheet yet." }, said);

            Change(() =>
            {
                var family = _doc.AddElement(new Family());
                family.SetNameInternal("Title Block");
                family.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                var titleBlock = _doc.AddElement(new FamilySymbol { FamilyId = family.Id });
                titleBlock.SetNameInternal("A3");
                titleBlock.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                return 0;
            });
            // The title block is named as the family name, a colon and a space, then the type
            // name, matching the "Title Block" family and its "A3" type made above.
            configuration.AssemblySheetConfig.TitleBlockName = "Title Block: A3";
            AssemblyViewConfigRepository.GetRepository(_doc).Save(configuration);
            // Updating after the configuration gains a title block creates the sheet the next run
            // opens.
            Run(new cUpdateAssembly(), said, beam);

            Assert.Equal(Result.Succeeded, Run(new cOpenAssemblySheetView(), said, beam));
            // The sheet is named after the assembly type and carries one viewport, which shows the
            // front elevation.
            var sheet = Assert.IsType<ViewSheet>(_uiApp.ActiveUIDocument.ActiveView);
            Assert.Equal("Beams", sheet.Name);
            Assert.Equal(new[] { "Beams - ElevationFront" }, new FilteredElementCollector(_doc).OfClass(typeof(Viewport)).Cast<Viewport>()
                .Where(x => x.SheetId == sheet.Id).Select(x => _doc.GetElement(x.ViewId).Name));
        }

        [Fact]
        public void StandardsAndAnnotationSymbolsAreBroughtInFromTheTemplateProjectOnceEach()
        {
            var said = new List<string>();
            // No template path is set yet, so the transfer fails. Its message quotes the path as
            // an empty string and is the only entry said collects in this test.
            Assert.Equal(Result.Failed, Run(new cTransferProjectStandarts(), said));
            var template = new Document("Template", "");
            using (var t = new Transaction(template, "template"))
            {
                t.Start();
                template.AddElement(new ViewFamilyType { ViewFamily = ViewFamily.Section }).SetNameInternal("Section");
                template.AddElement(new ViewFamilyType { ViewFamily = ViewFamily.Detail }).SetNameInternal("Detail");
                var tags = template.AddElement(new Family());
                tags.SetNameInternal("Beam Tag");
                tags.SetCategoryInternal(BuiltInCategory.OST_StructuralFramingTags);
                var tag = template.AddElement(new FamilySymbol { FamilyId = tags.Id });
                tag.SetNameInternal("Standard");
                tag.SetCategoryInternal(BuiltInCategory.OST_StructuralFramingTags);
                var beams = template.AddElement(new Family());
                beams.SetNameInternal("Template Beam");
                beams.SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
                template.AddElement(new FamilySymbol { FamilyId = beams.Id }).SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
                t.Commit();
            }
            var file = Path.Combine(_settings, "Template.rvt");
            Directory.CreateDirectory(_settings);
            // The template is written into the settings folder, so the same Dispose step that
            // deletes the folder removes it too.
            ModelXml.Save(template, file);

            // The path is typed into the dialog's text box, and that is what the transfer commands
            // read back.
            Assert.Equal(Result.Succeeded, Run(new cRevitTemplateFilePathConfiguration(), said, new Element[0], Answer(null, file)));
            Assert.Equal(Result.Succeeded, Run(new cTransferProjectStandarts(), said));
            // Running the transfer twice checks that it adds nothing the second time. The
            // project's own Section type and the copied Detail type each remain exactly once.
            Assert.Equal(Result.Succeeded, Run(new cTransferProjectStandarts(), said));

            var viewTypes = new FilteredElementCollector(_doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().ToList();
            Assert.Equal(new[] { "Detail", "Section" }, viewTypes.Select(x => x.Name).OrderBy(x => x));
            // Transferring standards copies view types but no families, so the template's beam
            // family does not arrive; only the project's own Beam family is present.
            Assert.DoesNotContain(new FilteredElementCollector(_doc).OfClass(typeof(Family)).Cast<Family>(), x => x.Name != "Beam");

            // Loading annotation symbols brings in the template's framing tag family, and that one
            // family alone.
            Assert.Equal(Result.Succeeded, Run(new cLoadAnnotationSymbols(), said));

            var symbol = new FilteredElementCollector(_doc).OfCategory(BuiltInCategory.OST_StructuralFramingTags).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single();
            Assert.Equal("Beam Tag", symbol.FamilyName);
            Assert.Equal(new[] { "Beam", "Beam Tag" }, new FilteredElementCollector(_doc).OfClass(typeof(Family)).Cast<Family>().Select(x => x.Name).OrderBy(x => x));
            Assert.Equal(new[] { "The template project \"\" was not found. Set its location first." }, said);
        }

        [Fact]
        public void TheToolSettingsAreKeptOnlyWhenTheUserAcceptsThem()
        {
            var said = new List<string>();
            // The helper switches the setting off in the property grid's object and then closes
            // the dialog with the given answer, so the two runs below differ only in that answer.
            Action<Form> turnOff(DialogResult answer) => form =>
            {
                ((ToolSettings)Controls(form).OfType<PropertyGrid>().Single().SelectedObject).AutoFixFrameCopies = false;
                form.DialogResult = answer;
                form.Close();
            };

            Assert.Equal(Result.Cancelled, Run(new cShowToolConfig(), said, new Element[0], turnOff(DialogResult.Cancel)));
            // After a cancelled dialog the stored setting is still on, so edits made in the grid
            // are discarded unless the dialog is confirmed.
            Assert.True(ToolSettings.GetConfig().AutoFixFrameCopies);
            Assert.Equal(Result.Succeeded, Run(new cShowToolConfig(), said, new Element[0], turnOff(DialogResult.OK)));
            Assert.False(ToolSettings.GetConfig().AutoFixFrameCopies);
        }

        [Fact]
        public void BarsGetAnImageOfTheirShapeOnTheirImageParameterAsTheOptionsSay()
        {
            var beam = AddBeam(0, 10);
            // Consecutive points are joined into line segments, so three points make a two-segment
            // bar. Each bar is hosted on the beam and gets an element-id "Image" parameter that
            // starts empty.
            Rebar Bar(params XYZ[] points) => Change(() =>
            {
                var bar = _doc.AddElement(new Rebar(points.Zip(points.Skip(1), (a, b) => (Curve)Line.CreateBound(a, b))));
                bar.HostId = beam.Id;
                bar.AddParameter(new InternalDefinition("Image", BuiltInParameter.INVALID, SpecTypeId.Reference.Image, null), StorageType.ElementId, ElementId.InvalidElementId);
                return bar;
            });
            var hook = Bar(new XYZ(0, 0, 0), new XYZ(0, 0, 1), new XYZ(5, 0, 1));
            var straight = Bar(new XYZ(0, 0, 0.5), new XYZ(10, 0, 0.5));
            // This bar has no host and no Image parameter, so the project-wide run counts it but
            // cannot set an image on it.
            var plain = Change(() => _doc.AddElement(new Rebar(new[] { Line.CreateBound(XYZ.Zero, XYZ.BasisX) })));
            Directory.CreateDirectory(_settings);
            AppDomain.CurrentDomain.SetData(RootKey, _settings);
            // The options are persisted under the temporary root, and the image commands read the
            // size 144 from there.
            new RebarImageOptionsProvider().Persist(new BrinoNo.WorkshopDrawings.Image.ImageGeneratorOptions { ImageSize = 144 });
            ImageType Image(Element bar) => _doc.GetElement(bar.LookupParameter("Image").AsElementId()) as ImageType;
            List<ImageType> Images() => new FilteredElementCollector(_doc).OfClass(typeof(ImageType)).Cast<ImageType>().ToList();
            var said = new List<string>();

            // The beam is not a bar, so the command cancels with the "Select the bars first."
            // message.
            Assert.Equal(Result.Cancelled, Run(new cGenerateSelectedRebarImage(), said, beam));
            Assert.Equal(Result.Succeeded, Run(new cGenerateSelectedRebarImage(), said, hook));

            // Worked value: 144 / 72 / 12 = 2 / 12 ≈ 0.1667, compared to 9 decimal places.
            Assert.Equal(144 / 72d / 12d, Image(hook).get_Parameter(BuiltInParameter.RASTER_SYMBOL_WIDTH).AsDouble(), 9);
            Assert.Null(Image(straight));

            Assert.Equal(Result.Succeeded, Run(new cGenerateHostRebarImages(), said, beam));
            Assert.NotNull(Image(straight));
            // The host run sets images on both bars, but the image count is 2, not 3, so the
            // hook's earlier image is not left behind as an extra.
            Assert.Equal(2, Images().Count);

            Assert.Equal(Result.Succeeded, Run(new cGenerateProjectRebarImages(), said));
            // The project run covers all three bars and sets two, since the plain bar has no Image
            // parameter. Afterwards the only images left are the two the bars point to.
            Assert.Equal(new[] { Image(hook).Id, Image(straight).Id }.OrderBy(x => x.IntegerValue), Images().Select(x => x.Id).OrderBy(x => x.IntegerValue));
            Assert.Equal(new[]
            {
                "Select the bars first.",
                "Images were set on 1 of 1 bars (parameter \"Image\").",
                "Images were set on 2 of 2 bars (parameter \"Image\").",
                "Images were set on 2 of 3 bars (parameter \"Image\")."
            }, said);
        }

        [Fact]
        public void TheRebarImageOptionsAreKeptOnANewSettingsRootOfTheDocumentationEdition()
        {
            // The documentation edition is selected through the data slot, and the root points at
            // a folder that does not exist yet, so Persist must create it before the Get below can
            // read 144 back.
            AppDomain.CurrentDomain.SetData(SubProductKey, "DOCUMENTATION");
            AppDomain.CurrentDomain.SetData(RootKey, _settings);
            new RebarImageOptionsProvider().Persist(new BrinoNo.WorkshopDrawings.Image.ImageGeneratorOptions { ImageSize = 144 });
            Assert.Equal(144, new RebarImageOptionsProvider().Get().ImageSize);
        }

        [Fact]
        public void TheManagerSelectsTheMainOrAllInstancesAndIsolatesTheSelectedAssembliesUntilTheViewIsShownAgain()
        {
            Configuration("Beams", RevitAssemblyViewType.ElevationFront);
            var first = AddBeam(0, 10);
            var other = AddBeam(20, 10);
            var said = new List<string>();
            Run(new cCreateAssembly(), said, first);
            var main = Assemblies().Single();
            // An instance of the same type with no members is added, so it is a copy and not the
            // main instance.
            var copy = Change(() => _doc.AddElement(new AssemblyInstance { AssemblyTypeName = "Beams" }));
            var uiDoc = _uiApp.ActiveUIDocument;

            uiDoc.Selection.SetElementIds(new List<ElementId>());
            WindowShowAssembliesLogic.ShowMainAssembly_Task(uiDoc);
            // Starting from an empty selection, showing the main assembly selects only the
            // instance that was created by the command.
            Assert.Equal(new[] { main.Id }, uiDoc.Selection.GetElementIds());
            WindowShowAssembliesLogic.ShowMainAndSecondaryAssembly_Task(uiDoc);
            Assert.Equal(new[] { main.Id, copy.Id }, uiDoc.Selection.GetElementIds().OrderBy(x => x.IntegerValue));

            // The control is set to unhide by category only and not to unhide when isolating, so
            // the check below sees the hidden state that isolation leaves behind.
            var control = new ElementViewControl(_uiApp) { FormDialogType = FormDialogType.Form, ModelessDomainName = "", UnhideOnIsolate = false, UnhideCategoriesOnly = true };
            uiDoc.Selection.SetElementIds(new List<ElementId> { first.Id });
            // A member beam is selected and not the assembly. Isolation resolves it to its
            // assembly and hides everything else in the plan, including the other beam.
            WindowShowAssembliesLogic.IsolateSelectedAssemblies_Task(uiDoc, ref control);
            Assert.True(other.IsHidden(_plan));
            Assert.False(first.IsHidden(_plan) || main.IsHidden(_plan));
            // Unhiding through the same control reverses the isolation, so the other beam is
            // visible in the plan again.
            control.UnhideHiddenElementsWithTask();
            Assert.False(other.IsHidden(_plan));
        }

        [Fact]
        public void TheAssemblyIconsAreShippedWithTheTool()
        {
            // The "g" resource set is where compiled WPF resources live, and its keys are
            // lowercase resource paths.
            var resources = new System.Resources.ResourceManager("BrinoNo.Revit.SmartAssemblies.g", typeof(ImageSources).Assembly);
            var shipped = resources.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true).Cast<System.Collections.DictionaryEntry>().Select(x => (string)x.Key).ToList();
            var icons = new[] { ImageSources.CreateAssembly16x16, ImageSources.ChangeConfiguration16x16, ImageSources.EditConfiguration16x16, ImageSources.UpdateAssembly16x16, ImageSources.FileLocation_16x16, ImageSources.ToolConfig_16x16 };

            // For each icon, the part of the pack URI after ";component/" is lowercased and must
            // be a key in the shipped resource set.
            Assert.All(icons, x => Assert.Contains(x.UriSource.AbsolutePath.Split(new[] { ";component/" }, StringSplitOptions.None)[1].ToLowerInvariant(), shipped));
            Assert.NotNull(ImageSources.BitmapCreateAssembly16x16);
            Assert.NotNull(ImageSources.BitmapUpdateAssembly16x16);
        }
    }
}
