/*
 * Tests the smart-tag tool against an in-memory Revit model. Each test builds a fresh Model, which
 * resets the tool's settings folder and creates a level, a plan and the tag types. Most tests then
 * call SmartTagsInitializer.PrepareSmartTags, save TaggingConfiguration rules through
 * TaggingRepository, and run SmartTagsCreator or another entry point inside a transaction. Finally
 * they inspect the tags collected in the view. State is shared across tests through
 * ConfigAppDomain values, the application-data folder and the filters held by
 * SmartTagsInitializer, so the order Model, PrepareSmartTags, SaveConfiguration, Tag matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using BrinoNo.CommonControls.DTO;
using BrinoNo.CommonControls.Filtering.Implementations.Persistance;
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using BrinoNo.Revit.SmartTags;
using BrinoNo.Revit.SmartTags.QuickMenu;
using BrinoNo.Revit.SmartTags.TreeView;
using BrinoNo.Utilities.AppDomainUtils;
using Prism.Events;
using Xunit;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Tests
{
    public class SmartTagsTests
    {
        /// <summary>
        /// A project (saved under its own path) with a level, a plan of it, a 1 ft wall type and a
        /// wall, door and room tag type, each tag family "&lt;Category&gt; Tag" with a type
        /// "Standard". The tool's settings folder starts empty.
        /// </summary>
        private sealed class Model
        {
            /// <summary>
            /// A random file name under the temp folder gives each Model its own saved document
            /// path. The unsaved-document test below uses an empty path instead.
            /// </summary>
            public readonly Document Doc = new Document("Tags", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rvt"));
            public readonly UIApplication UiApp;
            public readonly Level Level;
            public readonly View Plan;
            public readonly FamilySymbol WallTag, DoorTag, RoomTag, DoorType;

            public Model()
            {
                // These values are set before GetApplicationDataAndToolFolder is called below, so
                // the folder it returns, and the one that gets deleted, is resolved from the test
                // product and sub-product names.
                ConfigAppDomain.SetValue("ApplicationData_ProductDOC2", "BrinoNoTests");
                ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2", "SmartTags");
                ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", null);
                ConfigAppDomain.SetComponentDisplayName("");
                // A recursive delete starts each test with an empty settings folder, so
                // configurations saved by an earlier test are not read back. The window test's
                // GetTaggingConfigs().Single() relies on this.
                if (Directory.Exists(ApplicationData.GetApplicationDataAndToolFolder()))
                    Directory.Delete(ApplicationData.GetApplicationDataAndToolFolder(), true);
                var app = new Application();
                // Activating Doc makes UiApp.ActiveUIDocument refer to it, and Tag and
                // DeleteTagsInView reach the document through that.
                app.Activate(Doc);
                UiApp = new UIApplication(app);
                // All base elements are created in one transaction, committed before the plan is
                // made the active view.
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    Level = Level.Create(Doc, 0);
                    Plan = Doc.AddElement(new ViewPlan { LevelId = Level.Id });
                    Plan.SetNameInternal("Level 1");
                    // Three tag types and one door type, each built by AddType as a family with a
                    // single "Standard" symbol.
                    WallTag = AddType(BuiltInCategory.OST_WallTags, "Wall Tag");
                    DoorTag = AddType(BuiltInCategory.OST_DoorTags, "Door Tag");
                    RoomTag = AddType(BuiltInCategory.OST_RoomTags, "Room Tag");
                    DoorType = AddType(BuiltInCategory.OST_Doors, "Door");
                    t.Commit();
                }
                // Plan becomes the active view. The delete test shows DeleteTagsInView clearing
                // this view and leaving a second plan untouched.
                Doc.ActiveView = Plan;
            }

            /// <summary>
            /// Family and symbol both get the category, and the symbol is named "Standard". Rule
            /// later builds the display name FamilyName + " : " + Name, giving for example "Wall
            /// Tag : Standard", which the window test checks.
            /// </summary>
            private FamilySymbol AddType(BuiltInCategory category, string familyName)
            {
                var family = Doc.AddElement(new Family());
                family.SetNameInternal(familyName);
                family.SetCategoryInternal(category);
                var type = Doc.AddElement(new FamilySymbol { FamilyId = family.Id });
                type.SetNameInternal("Standard");
                type.SetCategoryInternal(category);
                return type;
            }

            /// <summary>
            /// Runs the delegate inside a started and committed transaction and hands back its
            /// result. If the delegate throws, Commit is skipped and the using block disposes the
            /// transaction.
            /// </summary>
            public T Change<T>(Func<T> change)
            {
                using (var t = new Transaction(Doc, "change"))
                {
                    t.Start();
                    T result = change();
                    t.Commit();
                    return result;
                }
            }

            /// <summary>
            /// Reuses the first wall type with the given name, or creates one with Width 1.0. A
            /// wall along y = 0 therefore spans y from -0.5 to 0.5, which the anchor test expects.
            /// </summary>
            public Wall AddWall(double x0, double y0, double x1, double y1, string typeName = "Generic") => Change(() =>
            {
                var type = new FilteredElementCollector(Doc).OfClass(typeof(WallType)).FirstOrDefault(x => x.Name == typeName) as WallType;
                if (type == null)
                {
                    type = Doc.AddElement(new WallType());
                    type.SetNameInternal(typeName);
                    type.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, 1.0);
                }
                // The wall's location line runs from (x0, y0) to (x1, y1) at z = 0 on the model's
                // level.
                var wall = Doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0))), LevelId = Level.Id });
                wall.SetTypeIdInternal(type.Id);
                return wall;
            });

            /// <summary>
            /// The door point has y fixed at 0, so it lies on walls drawn along the x axis. A null
            /// host is stored as InvalidElementId.
            /// </summary>
            public FamilyInstance AddDoor(double x, Wall host) => Change(() =>
            {
                var door = Doc.AddElement(new FamilyInstance { Location = new LocationPoint(new XYZ(x, 0, 0)), HostId = host?.Id ?? ElementId.InvalidElementId, LevelId = Level.Id });
                door.SetCategoryInternal(BuiltInCategory.OST_Doors);
                door.SetTypeIdInternal(DoorType.Id);
                return door;
            });

            /// <summary>
            /// Builds a rectangular room boundary from the origin to (width, depth).
            /// </summary>
            public Room AddRoom(double width, double depth) => Change(() =>
            {
                var room = Doc.AddElement(new Room { LevelId = Level.Id });
                XYZ[] p = { XYZ.Zero, new XYZ(width, 0, 0), new XYZ(width, depth, 0), new XYZ(0, depth, 0) };
                // The index (i + 1) % 4 closes the loop. For i = 3 the last side runs from (0,
                // depth) back to the origin. Each side carries a null element id.
                room.AddBoundaryLoopInternal(p.Select((x, i) => new KeyValuePair<Curve, ElementId>(Line.CreateBound(x, p[(i + 1) % 4]), null)));
                return room;
            });

            /// <summary>
            /// Every configuration saved here is named "Plan tags" and stored under its own ID
            /// string. The returned object lets tests point a view config at that ID.
            /// </summary>
            public TaggingConfiguration SaveConfiguration(params TaggingRule[] rules)
            {
                var configuration = new TaggingConfiguration { Name = "Plan tags", TaggingRules = rules.ToList() };
                TaggingRepository.GetRepository().Save(configuration.ID.ToString(), configuration);
                return configuration;
            }

            /// <summary>
            /// Passes a null view configuration. The tests show that the view is then tagged from
            /// the saved repository configuration, or not at all when none applies.
            /// </summary>
            public void Tag(View view)
            {
                using (var t = new Transaction(Doc, "tags"))
                {
                    t.Start();
                    new SmartTagsCreator().InitializeCreation(new List<View> { view }, null, t, UiApp.ActiveUIDocument);
                    t.Commit();
                }
            }

            /// <summary>
            /// Collects only wall, door and room tags owned by the view. Room tags are included,
            /// and Tagged handles them separately.
            /// </summary>
            public List<Element> Tags(View view) => new FilteredElementCollector(Doc, view.Id)
                .WherePasses(new ElementMulticategoryFilter(new[] { BuiltInCategory.OST_WallTags, BuiltInCategory.OST_DoorTags, BuiltInCategory.OST_RoomTags }))
                .ToList();
        }

        /// <summary>
        /// A rule for the category tagging with the type in every view type, at the position, moving
        /// a tag that overlaps another vertically.
        /// </summary>
        private static TaggingRule Rule(BuiltInCategory category, FamilySymbol tagType, TagginRulePositionHorizontal horizontal,
            TagginRulePositionVertical vertical, string tagTypeId = null)
        {
            // The rule covers plan, section and elevation, and every TaggingDetails entry gets the
            // same template, position and vertical overlap avoidance. tagTypeId replaces the
            // stored symbol id string. With "999999" the first test still expects rooms tagged
            // with RoomTag's type, and with "-1" the third test expects no wall tags.
            var rule = new TaggingRule(new[] { ElementViewType.Plan, ElementViewType.Section, ElementViewType.Elevation }, (int)category);
            foreach (TaggingDetails details in rule.TaggingDetails)
            {
                details.TaggingTemplate.TaggingGUID = new GuidAndName(tagTypeId ?? tagType.Id.IntegerValue.ToString(), tagType.FamilyName + " : " + tagType.Name);
                details.PreferredPosition.TagginRulePositionHorizontal = horizontal;
                details.PreferredPosition.TagginRulePositionVertical = vertical;
                details.PreferredPosition.AvoidTagOverlap = true;
                details.PreferredPosition.TagginRuleAvoidTagOverlap = TagginRuleAvoidTagOverlap.Vertically;
            }
            return rule;
        }

        /// <summary>
        /// An IndependentTag reports its local tagged element. Any other element is cast to
        /// RoomTag, so a tag of another class would throw InvalidCastException.
        /// </summary>
        private static ElementId Tagged(Element tag) => tag is IndependentTag independentTag ? independentTag.TaggedLocalElementId : ((RoomTag)tag).Room.Id;

        /// <summary>
        /// Compares model-space bounding boxes in X and Y only, with strict inequalities, so boxes
        /// that merely touch do not count. For example, a.Max.X = 5 and b.Min.X = 5 gives false.
        /// </summary>
        private static bool Overlap(Element tag, Element other)
        {
            BoundingBoxXYZ a = tag.get_BoundingBox(null), b = other.get_BoundingBox(null);
            return a.Min.X < b.Max.X && b.Min.X < a.Max.X && a.Min.Y < b.Max.Y && b.Min.Y < a.Max.Y;
        }

        private static void AssertNoOverlap(List<Element> tags)
        {
            // Checks each unordered pair once, and the failure message names the ids of both
            // tagged elements.
            for (int i = 0; i < tags.Count; i++)
                for (int j = i + 1; j < tags.Count; j++)
                    Assert.False(Overlap(tags[i], tags[j]), "tags of " + Tagged(tags[i]) + " and " + Tagged(tags[j]) + " overlap");
        }

        private sealed class DialogView : ITreeConfigView
        {
            public bool Answer;

            public object DataContext { get; set; }

            public bool? ShowDialog() => Answer;
        }

        [Fact]
        public void TaggingAPlanPutsOneTagPerElementAndRuleWithoutOverlapsAndUpdatingAfterADeletionDropsItsTag()
        {
            var model = new Model();
            // The two walls are 15 apart. Two doors sit 0.6 apart on the south wall, both with
            // top-centred tags, so the overlap check below has neighbouring tags to compare.
            Wall south = model.AddWall(0, 0, 20, 0);
            Wall north = model.AddWall(0, 15, 20, 15);
            FamilyInstance door = model.AddDoor(10, south);
            FamilyInstance nextDoor = model.AddDoor(10.6, south);
            Room room = model.AddRoom(20, 15);
            // PrepareSmartTags runs before the configuration is saved and before tagging.
            SmartTagsInitializer.PrepareSmartTags(model.UiApp);
            model.SaveConfiguration(
                Rule(BuiltInCategory.OST_Walls, model.WallTag, TagginRulePositionHorizontal.Left, TagginRulePositionVertical.Center),
                Rule(BuiltInCategory.OST_Doors, model.DoorTag, TagginRulePositionHorizontal.Center, TagginRulePositionVertical.Top),
                Rule(BuiltInCategory.OST_Rooms, model.RoomTag, TagginRulePositionHorizontal.Center, TagginRulePositionVertical.Center, "999999"));

            model.Tag(model.Plan);

            List<Element> tags = model.Tags(model.Plan);
            // Both sides are sorted by integer id, so tag order does not matter. An extra or
            // missing tag for any element changes the sequence, which means exactly one tag per
            // element.
            Assert.Equal(new Element[] { south, north, door, nextDoor, room }.Select(x => x.Id).OrderBy(x => x.IntegerValue), tags.Select(Tagged).OrderBy(x => x.IntegerValue));
            var tagTypes = new Dictionary<ElementId, ElementId> { { south.Id, model.WallTag.Id }, { north.Id, model.WallTag.Id }, { door.Id, model.DoorTag.Id }, { nextDoor.Id, model.DoorTag.Id }, { room.Id, model.RoomTag.Id } };
            // Each tag's type must be its category's tag type. This includes the room, whose rule
            // stores "999999" instead of the symbol id.
            Assert.All(tags, x => Assert.Equal(tagTypes[Tagged(x)], x.GetTypeId()));
            AssertNoOverlap(tags);
            // The south wall starts at x = 0, so a left-placed tag head lies at negative X.
            Assert.True(((IndependentTag)tags.Single(x => Tagged(x) == south.Id)).TagHeadPosition.X < 0);
            // The view's "SmartViewTags" record must list exactly the tag ids found in the view.
            Assert.Equal(tags.Select(x => x.Id).OrderBy(x => x.IntegerValue), ViewTags.GetViewTags(model.Plan, "SmartViewTags").TagInstances.Select(x => x.TagId).OrderBy(x => x.IntegerValue));

            // After the door is deleted in its own transaction, UpdateTagElementsInView is
            // expected to drop that door's tag and update the record to match.
            model.Change(() => model.Doc.Delete(nextDoor.Id));
            SmartTagsAsyncMainViewVM.UpdateTagElementsInView(model.UiApp);

            tags = model.Tags(model.Plan);
            Assert.Equal(new Element[] { south, north, door, room }.Select(x => x.Id).OrderBy(x => x.IntegerValue), tags.Select(Tagged).OrderBy(x => x.IntegerValue));
            AssertNoOverlap(tags);
            Assert.Equal(tags.Select(x => x.Id).OrderBy(x => x.IntegerValue), ViewTags.GetViewTags(model.Plan, "SmartViewTags").TagInstances.Select(x => x.TagId).OrderBy(x => x.IntegerValue));
        }

        /// <summary>
        /// View config stub that returns itself as the item for any view. AssemblieViewType decides
        /// the view kind, TaggingTemplate names the configuration, and its setter methods do
        /// nothing.
        /// </summary>
        private sealed class ViewConfig : IViewConfig, IViewConfigItem
        {
            public RevitAssemblyViewType AssemblieViewType { get; set; }

            public TaggingTemplate TaggingTemplate { get; } = new TaggingTemplate();

            public ViewTemplateConfigItem ViewTemplate { get; } = new ViewTemplateConfigItem();

            public ViewTypeConfigItem ViewTypeTemplate { get; } = new ViewTypeConfigItem();

            public DimensioningConfigItem DimensioningTemplate { get; } = new DimensioningConfigItem();

            public IViewConfigItem GetIViewParameters(View view) => this;

            public void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> dimensioningTemplates) { }

            public void SetAllViewTemplates(Document doc) { }
        }

        [Fact]
        public void AViewIsTaggedByTheConfigurationItsViewSettingsNameAndNotAtAllWhenItsKindIsNotTagged()
        {
            var model = new Model();
            Wall wall = model.AddWall(0, 0, 20, 0);
            FamilyInstance door = model.AddDoor(10, wall);
            SmartTagsInitializer.PrepareSmartTags(model.UiApp);
            model.SaveConfiguration(Rule(BuiltInCategory.OST_Walls, model.WallTag, TagginRulePositionHorizontal.Left, TagginRulePositionVertical.Center));
            // Two configurations are saved, one for walls and one for doors. The view config then
            // selects the door one by ID.
            TaggingConfiguration doors = model.SaveConfiguration(Rule(BuiltInCategory.OST_Doors, model.DoorTag, TagginRulePositionHorizontal.Center, TagginRulePositionVertical.Top));
            // With the view kind set to Elevation, the plan view is expected to receive no tags at
            // all.
            var viewConfig = new ViewConfig { AssemblieViewType = RevitAssemblyViewType.Elevation };
            viewConfig.TaggingTemplate.TaggingGUID = new GuidAndName(doors.ID.ToString(), doors.Name);

            // Local helper that tags the plan with viewConfig instead of null, inside its own
            // transaction.
            void Tag()
            {
                using (var t = new Transaction(model.Doc, "tags"))
                {
                    t.Start();
                    new SmartTagsCreator().InitializeCreation(new List<View> { model.Plan }, viewConfig, t, model.UiApp.ActiveUIDocument);
                    t.Commit();
                }
            }

            Tag();
            Assert.Empty(model.Tags(model.Plan));

            // Switching the kind to Plan makes the same view tagged by the door configuration
            // only, so the saved wall configuration is not applied.
            viewConfig.AssemblieViewType = RevitAssemblyViewType.Plan;
            Tag();
            Assert.Equal(new[] { door.Id }, model.Tags(model.Plan).Select(Tagged));
        }

        [Fact]
        public void AViewIsSkippedWithoutAConfigurationOrACategoryToTagAndTaggedByItsViewSettingsWithoutAUiApplication()
        {
            var model = new Model();
            Wall wall = model.AddWall(0, 0, 20, 0);
            SmartTagsInitializer.PrepareSmartTags(model.UiApp);

            // No configuration has been saved yet, so tagging produces nothing.
            model.Tag(model.Plan);
            Assert.Empty(model.Tags(model.Plan));

            // A rule whose tag type id is "-1" tags nothing. "-1" is also the first entry of
            // AllTemplates in the window test.
            model.SaveConfiguration(Rule(BuiltInCategory.OST_Walls, model.WallTag, TagginRulePositionHorizontal.Left, TagginRulePositionVertical.Center, "-1"));
            model.Tag(model.Plan);
            Assert.Empty(model.Tags(model.Plan));

            TaggingConfiguration walls = model.SaveConfiguration(Rule(BuiltInCategory.OST_Walls, model.WallTag, TagginRulePositionHorizontal.Left, TagginRulePositionVertical.Center));
            var viewConfig = new ViewConfig { AssemblieViewType = RevitAssemblyViewType.Plan };
            viewConfig.TaggingTemplate.TaggingGUID = new GuidAndName(walls.ID.ToString(), walls.Name);
            using (var t = new Transaction(model.Doc, "tags"))
            {
                t.Start();
                // AddSmartTagsFromViewConfig takes no UI document, yet still tags the wall from
                // the configuration named in viewConfig.
                new SmartTagsCreator().AddSmartTagsFromViewConfig(new List<View> { model.Plan }, viewConfig, t);
                t.Commit();
            }
            Assert.Equal(new[] { wall.Id }, model.Tags(model.Plan).Select(Tagged));
        }

        [Fact]
        public void PreparingReadsTheConfigurationsFromTheChosenFolderAndBuildsTheFiltersOncePerDocument()
        {
            var model = new Model();
            // A unique folder name keeps this run's configurations apart from other runs.
            string chosen = Path.Combine(Path.GetTempPath(), "BrinoNoTagging" + Guid.NewGuid());
            var paths = new ConfigurationPathConfig();
            paths.Paths.Add(new ConfigPath { PathText = chosen, IsSelected = true });
            // The selected path is written to PathConfiguration.xml before PrepareSmartTags runs,
            // so preparation reads configurations from it.
            ApplicationData.SerializeXml(paths, "PathConfiguration.xml");

            SmartTagsInitializer.PrepareSmartTags(model.UiApp);
            // Filters are fetched for walls after each of three preparations. The third
            // preparation passes true as its last argument.
            var filters = SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory((int)BuiltInCategory.OST_Walls);
            SmartTagsInitializer.PrepareSmartTags(model.UiApp);
            var again = SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory((int)BuiltInCategory.OST_Walls);
            SmartTagsInitializer.PrepareSmartTags(model.UiApp, null, true);
            var reloaded = SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory((int)BuiltInCategory.OST_Walls);

            // The repository resolves to the chosen folder plus "Tagging" and "Metric".
            Assert.Equal(Path.Combine(chosen, "Tagging", "Metric"), TaggingRepository.GetRepository().DirectoryPath);
            // 14 filter providers are expected for walls. Entry 1 is then compared by reference.
            Assert.Equal(14, filters.Count);
            // A second plain preparation of the same document reuses the same filter instance,
            // while passing true yields new ones.
            Assert.Same(filters[1], again[1]);
            Assert.NotSame(filters[1], reloaded[1]);
        }

        [Fact]
        public void PreparingAnotherUnsavedDocumentBuildsItsOwnFilters()
        {
            // The Model is built only to reset the configuration values and the settings folder,
            // and is then discarded.
            new Model();
            UIApplication Unsaved()
            {
                var app = new Application();
                // An empty path makes each document unsaved, so two such documents cannot be told
                // apart by path.
                app.Activate(new Document("Unsaved", ""));
                return new UIApplication(app);
            }

            SmartTagsInitializer.PrepareSmartTags(Unsaved());
            var first = SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory((int)BuiltInCategory.OST_Walls);
            SmartTagsInitializer.PrepareSmartTags(Unsaved());
            var second = SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory((int)BuiltInCategory.OST_Walls);

            // Each unsaved document gets its own filter instances rather than reusing the first
            // one's.
            Assert.NotSame(first[1], second[1]);
        }

        [Fact]
        public void ConfigurationWindowSavesTheEditedConfigurationOnOkOnly()
        {
            var model = new Model();
            SmartTagsInitializer.PrepareSmartTags(model.UiApp);
            var events = new EventAggregator();
            // Tree, selection and window share one EventAggregator, and selection saves through
            // the same repository the test reads later.
            var tree = new TaggingTreeViewModel(null, events, model.UiApp);
            var selection = new TaggingTreeConfigurationSelectionViewModel(null, tree, TaggingRepository.GetRepository(), events);
            var view = new DialogView { Answer = true };
            var window = new TaggingMainTreeViewModel(view, events, tree, selection);

            // New creates a configuration that the tree then holds as its current one, so AddRule
            // adds to it.
            TaggingConfiguration configuration = selection.New();
            TaggingRule rule = tree.AddRule((int)BuiltInCategory.OST_Walls);
            TaggingTemplate template = rule.TaggingDetails.Single(x => x.ViewType == ElementViewType.Section).TaggingTemplate;
            Assert.Same(configuration, tree.Configuration);
            // The section template offers "-1" followed by the id of the model's only wall tag
            // type.
            Assert.Equal(new[] { "-1", model.WallTag.Id.IntegerValue.ToString() }, template.AllTemplates.Select(x => x.GUID));
            // Choosing entry 1 picks the wall tag, whose saved name is checked below.
            template.TaggingGUID = template.AllTemplates[1];

            // ShowView returns the dialog's answer. On OK it saves the edited configuration, so
            // exactly one is stored.
            Assert.True(window.ShowView());

            Assert.Same(window, view.DataContext);
            TaggingConfiguration saved = TaggingRepository.GetTaggingConfigs().Single();
            Assert.Equal(configuration.ID, saved.ID);
            Assert.Equal("Wall Tag : Standard", saved.TaggingRules.Single().TaggingDetails.Single(x => x.ViewType == ElementViewType.Section).TaggingTemplate.TaggingGUID.Name);

            // The delete followed by a cancelled dialog leaves the repository holding one
            // configuration, so the deletion is not saved without OK.
            selection.Delete();
            view.Answer = false;
            Assert.False(window.ShowView());
            Assert.Single(TaggingRepository.GetTaggingConfigs());
        }

        [Fact]
        public void DeletingTagsInViewLeavesTheActiveViewWithoutTagsAndOtherViewsAsTheyAre()
        {
            var model = new Model();
            Wall wall = model.AddWall(0, 0, 20, 0);
            // A second plan on the same level that is not the active view. It is tagged too, so
            // the test can check it is left alone.
            View other = model.Change(() => model.Doc.AddElement(new ViewPlan { LevelId = model.Level.Id }));
            SmartTagsInitializer.PrepareSmartTags(model.UiApp);
            model.SaveConfiguration(Rule(BuiltInCategory.OST_Walls, model.WallTag, TagginRulePositionHorizontal.Left, TagginRulePositionVertical.Center));
            model.Tag(model.Plan);
            model.Tag(other);

            // Start works on the active view, here Plan, and reports Succeeded.
            Result result = new DeleteTagsInView().Start(model.UiApp);

            Assert.Equal(Result.Succeeded, result);
            Assert.Empty(model.Tags(model.Plan));
            Assert.Empty(ViewTags.GetViewTags(model.Plan, "SmartViewTags").TagInstances);
            Assert.Single(model.Tags(other));
            // Only tags are removed, and the tagged wall is still in the document.
            Assert.NotNull(model.Doc.GetElement(wall.Id));
        }

        [Fact]
        public void ARejectedOffsetLeavesTheTagWhereItIsAndLaterTagsAvoidIt()
        {
            var model = new Model();
            // The door at x = 10 is hosted by a wall from 5 to 11.5. A second wall runs from 12.6
            // to 20, leaving a gap to the right of the door's wall.
            FamilyInstance door = model.AddDoor(10, model.AddWall(5, 0, 11.5, 0));
            model.AddWall(12.6, 0, 20, 0);
            SmartTagsInitializer.PrepareSmartTags(model.UiApp);
            TaggingRule doorRule = Rule(BuiltInCategory.OST_Doors, model.DoorTag, TagginRulePositionHorizontal.Right, TagginRulePositionVertical.Center);
            foreach (TaggingDetails details in doorRule.TaggingDetails)
                details.PreferredPosition.HorizontalOffset = -2;
            model.SaveConfiguration(doorRule, Rule(BuiltInCategory.OST_Walls, model.WallTag, TagginRulePositionHorizontal.Left, TagginRulePositionVertical.Center));

            model.Tag(model.Plan);

            List<Element> tags = model.Tags(model.Plan);
            // Three tags are expected: one for the door and one for each wall.
            Assert.Equal(3, tags.Count);
            // The door tag's box must start at or right of the door box's right edge, within 1e-9.
            // This means the -2 offset does not move the tag back over the door.
            Assert.True(tags.Single(x => Tagged(x) == door.Id).get_BoundingBox(null).Min.X >= door.get_BoundingBox(null).Max.X - 1e-9);
            AssertNoOverlap(tags);
        }

        [Fact]
        public void ARuleFilterTagsOnlyTheElementsThatPassIt()
        {
            var model = new Model();
            Wall generic = model.AddWall(0, 0, 20, 0);
            Wall exterior = model.AddWall(0, 10, 20, 10, "Exterior");
            SmartTagsInitializer.PrepareSmartTags(model.UiApp);
            // The walls' filter provider at index 2, held here as typeName, offers exactly one
            // IsStringEqual criterion.
            var typeName = SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory((int)BuiltInCategory.OST_Walls)[2];
            TaggingRule rule = Rule(BuiltInCategory.OST_Walls, model.WallTag, TagginRulePositionHorizontal.Left, TagginRulePositionVertical.Center);
            // The persisted filter refers to the provider and criterion by Guid, with "Exterior"
            // as the value to match.
            rule.CommonSettings.Filters.Add(new PersistedFilter
            {
                FilterByGuid = typeName.Guid,
                CriteriaGuid = typeName.Criterias.OfType<IsStringEqual<Element, Parameter>>().Single().Guid,
                Criteria = "Exterior"
            });
            model.SaveConfiguration(rule);

            model.Tag(model.Plan);

            // Only the wall of type "Exterior" passes the filter, so the "Generic" wall is left
            // untagged.
            Assert.Equal(new[] { exterior.Id }, model.Tags(model.Plan).Select(Tagged));
        }

        [Fact]
        public void TagsAreAnchoredAtTheCornersEdgesOrCentreOfTheElementInTheView()
        {
            var model = new Model();
            // The wall runs from x = 0 to 20 along y = 0, with width 1.0 from AddWall.
            Wall wall = model.AddWall(0, 0, 20, 0);
            var anchor = new PlacePointInPrefferedElementEdgePosition(wall, model.Plan);

            // Drops Z, so only plan X and Y are compared.
            XYZ Point(TagginRulePositionHorizontal horizontal, TagginRulePositionVertical vertical)
            {
                XYZ p = anchor.GetPoint(horizontal, vertical);
                return new XYZ(p.X, p.Y, 0);
            }

            // Left/Top gives the start end at half the width above the axis, (0, 0.5).
            // Right/Bottom gives (20, -0.5).
            Assert.True(Point(TagginRulePositionHorizontal.Left, TagginRulePositionVertical.Top).IsAlmostEqualTo(new XYZ(0, 0.5, 0)));
            Assert.True(Point(TagginRulePositionHorizontal.Right, TagginRulePositionVertical.Bottom).IsAlmostEqualTo(new XYZ(20, -0.5, 0)));
            // Center takes the midpoint 10 of 0 and 20, and a Center vertical position stays on
            // the axis at y = 0.
            Assert.True(Point(TagginRulePositionHorizontal.Center, TagginRulePositionVertical.Bottom).IsAlmostEqualTo(new XYZ(10, -0.5, 0)));
            Assert.True(Point(TagginRulePositionHorizontal.Right, TagginRulePositionVertical.Center).IsAlmostEqualTo(new XYZ(20, 0, 0)));
            Assert.True(Point(TagginRulePositionHorizontal.Center, TagginRulePositionVertical.Center).IsAlmostEqualTo(new XYZ(10, 0, 0)));
        }
    }
}
