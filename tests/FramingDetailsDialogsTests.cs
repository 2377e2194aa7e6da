/*
 * Drives the framing tools' dialog view models directly, with no window shown. The dimensioning
 * window and its name prompt run against a configuration folder made for each test, the
 * measure-detail panels against a small project built by Project, and the remaining tests cover
 * the smart-details tabs, configuration groups and the stud spacing converter. The dimensioning
 * window tests read results back through a fresh provider to see what reached the folder. Dispose
 * puts the UI language back and removes the folder, so a test that changes either leaves nothing
 * behind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.Model;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.UI_Controls.Stud;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.MessageViewModels;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using BrinoNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using BrinoNo.Revit.WPFStyles.EventsHandlers.WeakAction;
using Xunit;
using Visibility = System.Windows.Visibility;

namespace BrinoNo.Tests
{
    /// <summary>
    /// The framing tools' dialogs as their view models run them: the dimensioning configuration
    /// window and its name prompt, the smart-details tabs and groups, and the stud spacing choices.
    /// The dimensioning configurations are kept in a folder of their own.
    /// </summary>
    public class FramingDetailsDialogsTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance, and xUnit makes a new instance for every test, so no two
        /// tests share a configuration folder.
        /// </summary>
        private readonly string _configurations = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured at construction so Dispose can undo the switch to German made by the tab test.
        /// </summary>
        private readonly string _language = Ac.Mui.Localization.Language;

        public void Dispose()
        {
            Ac.Mui.Localization.Language = _language;
            // The delete is recursive because the window tests save configuration files into the
            // folder.
            if (Directory.Exists(_configurations)) Directory.Delete(_configurations, true);
        }

        /// <summary>
        /// A project with two dimension types, a rebar tag type, a beam (mark, "Is Front in View")
        /// and a bar (bar length).
        /// </summary>
        private static Document Project(out DimensionType larger, out FamilySymbol barTag)
        {
            var doc = new Document("Framing details", "");
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // The first dimension type is not handed out; only the second, "Linear 3.5", is
                // returned, so a test can check that an id resolves to that one rather than to the
                // first in the project.
                doc.AddElement(new DimensionType()).SetNameInternal("Linear 2.5");
                larger = doc.AddElement(new DimensionType());
                larger.SetNameInternal("Linear 3.5");
                barTag = doc.AddElement(new FamilySymbol());
                barTag.SetNameInternal("Bar Tag");
                barTag.SetCategoryInternal(BuiltInCategory.OST_RebarTags);
                var beam = doc.AddElement(new FamilyInstance());
                beam.SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
                beam.AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "B1");
                // A Yes/No shared parameter is stored as an integer, with 1 for yes.
                beam.AddParameter(new ExternalDefinition("Is Front in View", Guid.NewGuid(), SpecTypeId.Boolean.YesNo, null), StorageType.Integer, 1);
                var bar = doc.AddElement(new FamilyInstance());
                bar.SetCategoryInternal(BuiltInCategory.OST_Rebar);
                bar.AddParameter(new ExternalDefinition("Bar Length", Guid.NewGuid(), SpecTypeId.Length, null), StorageType.Double, 3.0);
                t.Commit();
            }
            return doc;
        }

        /// <summary>
        /// Each call builds a new provider over the same folder, so a provider made after a save
        /// sees the saved file and not an earlier view model's state.
        /// </summary>
        private MainTreeViewModelProvider Configurations() =>
            new MainTreeViewModelProvider(new ItemsProvider(null, _configurations, _configurations, false), null, null, true, true);

        [Fact]
        public void TheDimensioningConfigurationWindowKeepsTheEditsOnOkAndDropsThemOnCancel()
        {
            // The first window is cancelled after a rename and turning vertical measuring off; its
            // current configuration must come back unchanged.
            var cancelled = new DimensionConfigurationMainViewModel(Configurations());
            cancelled.Load();
            var name = cancelled.Configurations.CurrentConfiguration.Name;
            cancelled.ConfigurationSettingsViewModel.ConfigurationSettings.Name = "Walls";
            cancelled.ConfigurationSettingsViewModel.ConfigurationSettings.MeasureVertical = false;
            cancelled.CancelCommand.Execute(null);

            var accepted = new DimensionConfigurationMainViewModel(Configurations());
            accepted.Load();
            var settings = accepted.ConfigurationSettingsViewModel.ConfigurationSettings;
            settings.Offset = -1;
            // A negative offset disables OK; the state is read before the offset is set back to a
            // valid 2.
            bool okWithNegativeOffset = accepted.OkCommand.CanExecute(null);
            settings.Offset = 2;
            settings.Name = "Beams";
            accepted.OkCommand.Execute(null);

            Assert.Equal(name, cancelled.Configurations.CurrentConfiguration.Name);
            Assert.True(cancelled.Configurations.CurrentConfiguration.MeasureVertical);
            Assert.False(okWithNegativeOffset);
            // Read through a fresh provider: exactly one configuration is stored, holding the name
            // and offset from the accepted window, so none of the cancelled edits reached the
            // folder.
            var saved = Configurations().Configurations.Single();
            Assert.Equal(("Beams", 2.0), (saved.Name, saved.Offset));
        }

        [Fact]
        public void TheNamePromptTakesOnlyAChangedValidUnreservedName()
        {
            // The prompt starts on "Beams", and "Walls" is reserved.
            var prompt = new GetValueViewModel("Beams");
            prompt.SetReservedValues(new[] { "Walls" });
            var closed = new List<bool>();
            prompt.Close += closed.Add;
            int refreshed = 0;
            // Counts every time OK's enabled state is announced.
            prompt.OkCommand.CanExecuteChanged += (s, e) => refreshed++;

            // Each value is set and OK's state read at once: the unchanged start name, the
            // reserved name, an empty string, one with a slash and one ending in a dot are
            // refused; only "Studs" passes, and it stays set for the Execute below.
            var accepted = new[] { "Beams", "Walls", "", "a/b", "Studs.", "Studs" }.Select(x =>
            {
                prompt.Value = x;
                return prompt.OkCommand.CanExecute(null);
            }).ToList();
            prompt.OkCommand.Execute(null);

            Assert.Equal(new[] { false, false, false, false, false, true }, accepted);
            // One announcement for each of the six values set.
            Assert.Equal(6, refreshed);
            // Executing OK closes the prompt once, with true.
            Assert.Equal(new[] { true }, closed);
        }

        [Fact]
        public void TheMeasureDetailsShowARulesChoicesFromTheProjectAndFollowOnlyTheRuleShown()
        {
            var doc = Project(out var larger, out var barTag);
            var parameters = new CategoryParametersRepository(doc);
            var details = new MeasureDetailsViewModel(new GroupingViewModel(), new ElementTypesRepository(doc, typeof(DimensionType)),
                new ElementTypesRepository(doc, typeof(FamilySymbol), BuiltInCategory.OST_RebarTags), parameters);
            var measured = new List<bool>();
            details.OnMeasureSettingChanged = new WeakAction<bool>(measured.Add);
            // The tag type and the horizontal dimension type are given by element id, with names
            // that differ from the project's.
            var plan = new MeasureDetailsWrapper(ElementViewType.Plan) { TagType = new DisplayModel(barTag.Id.IntegerValue.ToString(), "Tag") };
            plan.HorizontalDetails.DimensionType = new DisplayModel(larger.Id.IntegerValue.ToString(), "Linear");
            plan.Grouping.Add(new DisplayModel("Mark", "Mark"));

            // Showing a rebar rule resolves the ids to the project's entries: "Tag" becomes "Bar
            // Tag" and "Linear" becomes "Linear 3.5", and the wrapper ends up holding the very
            // object in the panel's tag list.
            details.ChangeMeasureDetails(new MeasureRuleWrapper(new RebarMeasureRule()), plan, parameters);
            // For a rebar rule the text parameters come from the bar's parameters, here only "Bar
            // Length".
            var barTexts = details.DiagonalAcrossDetailsViewModel.TextNoteParameters.Select(x => x.Name).ToList();
            // The header reads Existing before anything is measured and Defined once length
            // measuring is turned on.
            var planHeader = details.CustomTabHeaderColor;
            plan.LengthDetails.Measure = true;
            var measuringHeader = details.CustomTabHeaderColor;
            // Switches the panel to a section wrapper with an element rule; from here on the plan
            // wrapper is no longer the one shown.
            var section = new MeasureDetailsWrapper(ElementViewType.Section);
            details.ChangeMeasureDetails(new MeasureRuleWrapper(new ElementMeasureRule()), section, parameters);
            // Both wrappers turn vertical measuring on, yet only the section's change reaches the
            // callback: measured ends as two trues, from the plan's length change and the
            // section's vertical one.
            plan.VerticalDetails.Measure = true;
            section.VerticalDetails.Measure = true;

            Assert.Equal(("Bar Tag", "Linear 3.5"), (plan.TagType.Name, plan.HorizontalDetails.DimensionType.Name));
            Assert.Same(details.TagTypes.Single(), plan.TagType);
            Assert.Equal(new[] { "Bar Length" }, barTexts);
            Assert.Equal((CustomTabControlHeaderColor.Existing, CustomTabControlHeaderColor.Defined), (planHeader, measuringHeader));
            Assert.Equal(new[] { true, true }, measured);
            // With the element rule the tag choice is hidden.
            Assert.Equal(Visibility.Collapsed, details.TagVisibility);
            // In a section the groupings offered include "Is Front in View" as well as "Mark".
            Assert.Equal(new[] { "Is Front in View", "Mark" }, details.GroupingViewModel.AvailableGroupings.Select(x => x.Name));
            // Vertical dimensions in a section go left or right, and length dimensions offer no
            // side.
            Assert.Equal(new[] { MeasureSide.Left, MeasureSide.Right }, details.VerticalDetailsViewModel.MeasureSides);
            Assert.Empty(details.LengthDetailsViewModel.MeasureSides);
        }

        [Fact]
        public void OutsideASectionTheElementsAreNotGroupedByBeingInFrontAndARebarRuleOfItsOwnCategoryShowsItsTag()
        {
            var doc = Project(out _, out _);
            var parameters = new CategoryParametersRepository(doc);
            var details = new MeasureDetailsViewModel(new GroupingViewModel(), new ElementTypesRepository(doc, typeof(DimensionType)),
                new ElementTypesRepository(doc, typeof(FamilySymbol), BuiltInCategory.OST_RebarTags), parameters);
            // An elevation wrapper that already groups by "Is Front in View".
            var elevation = new MeasureDetailsWrapper(ElementViewType.Elevation);
            elevation.Grouping.Add(new DisplayModel("Is Front in View", "Front"));

            // A rebar rule set to the structural framing category, the category of the project's
            // beam.
            details.ChangeMeasureDetails(new MeasureRuleWrapper(new RebarMeasureRule { Category = BuiltInCategory.OST_StructuralFraming }), elevation, parameters);

            Assert.Equal(Visibility.Visible, details.TagVisibility);
            // Outside a section "Is Front in View" is not offered, yet the grouping already in the
            // wrapper is kept, as the next assertion shows.
            Assert.Equal(new[] { "Mark" }, details.GroupingViewModel.AvailableGroupings.Select(x => x.Name));
            Assert.Equal("Is Front in View", elevation.Grouping.Single().Name);
            // In an elevation, length dimensions go top or bottom.
            Assert.Equal(new[] { MeasureSide.Top, MeasureSide.Bottom }, details.LengthDetailsViewModel.MeasureSides);
        }

        [Fact]
        public void TheNearestMeasureDetailsMarkTheirTabWhileEitherDirectionMeasures()
        {
            var doc = Project(out var larger, out _);
            var details = new NearestMeasureDetailsViewModel(new ElementTypesRepository(doc, typeof(DimensionType)),
                new ElementTypesRepository(doc, typeof(FamilySymbol), BuiltInCategory.OST_RebarTags), new CategoryParametersRepository(doc));
            var plan = new MeasureNearDetailsWrapper(ElementViewType.Plan);
            // The dimension type and the text parameter are again given by id or name, for the
            // panel to resolve.
            plan.VerticalDetails.DimensionType = new DisplayModel(larger.Id.IntegerValue.ToString(), "Linear");
            plan.VerticalDetails.TextNoteText.Parameter = new DisplayModel("Mark", "Mark");

            details.ChangeMeasureDetails(new MeasureRuleWrapper(new ElementMeasureRule()), plan, null);
            // Nothing measures yet, so the header is None; turning horizontal measuring on makes
            // it IsMeasure.
            var idle = details.CustomTabHeaderColor;
            plan.HorizontalDetails.Measure = true;

            Assert.Equal((CustomTabControlHeaderColor.None, CustomTabControlHeaderColor.IsMeasure), (idle, details.CustomTabHeaderColor));
            Assert.Equal("Linear 3.5", plan.VerticalDetails.DimensionType.Name);
            // The text parameter is replaced by the panel's own "Mark" entry, the same object.
            Assert.Same(details.VerticalDetailsViewModel.TextNoteParameters.Single(x => x.Name == "Mark"), plan.VerticalDetails.TextNoteText.Parameter);
            // In a plan, horizontal dimensions go top or bottom.
            Assert.Equal(new[] { MeasureSide.Top, MeasureSide.Bottom }, details.HorizontalDetailsViewModel.MeasureSides);
        }

        [Fact]
        public void ASmartDetailsTabIsTitledByItsPriorityAndShowsThePictureOfTheLanguageInUse()
        {
            // Built before the language is switched to German; its picture is read after the
            // switch yet has no _DE suffix, so a tab fixes its picture when it is built.
            var english = new LineEndFacesTab2();
            Ac.Mui.Localization.Language = "de";
            var german = new PointBasedTab3();

            // TAG matches the class name, and the title carries priority 2.
            Assert.Equal(("LineEndFacesTab2", "Detail Priority 2"), (english.TAG, english.DisplayName));
            Assert.Equal("pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png", english.TabInnerImage);
            Assert.EndsWith("\\Tabs\\PointTopBottomFacesTree_Tab1_2D_X_DE.png", german.TabInnerImage);
        }

        [Fact]
        public void AConfigurationGroupIsTheSameGroupByItsIdAndTheNotAssignedGroupIsNoGroup()
        {
            // Groups compare by id alone: the same id "7" with a different name counts as equal.
            var group = new ConfigurationGroupItem("7", "Walls");

            Assert.True(group.IsValidConfigurationGroup());
            // The not-assigned item does not count as a valid group.
            Assert.False(ConfigurationGroupItem.GetNotAssignedItem().IsValidConfigurationGroup());
            Assert.Equal(group, new ConfigurationGroupItem("7", "Walls renamed"));
        }

        [Fact]
        public void TheStudSpacingChoicesOfferBothFreeEndsOnlyWhereTheyAreShown()
        {
            // All members of the spacing enum, as the markup extension supplies them.
            var choices = (MultilangEnumerationExtension.EnumerationMember[])new MultilangEnumerationExtension(typeof(Config.SpacingType)).ProvideValue(null);
            var converter = new StudSpacingTypeConverter();

            // Runs the converter over a value array and returns the enum values it leaves in.
            var offered = new Func<object[], IEnumerable<object>>(values =>
                ((MultilangEnumerationExtension.EnumerationMember[])converter.Convert(values, typeof(object), null, CultureInfo.InvariantCulture)).Select(x => x.Value));

            // With no flag, or with false as the second value, FreeBoth is left out; with true
            // every enum value is offered, in the enum's order.
            Assert.DoesNotContain(Config.SpacingType.FreeBoth, offered(new object[] { choices }));
            Assert.DoesNotContain(Config.SpacingType.FreeBoth, offered(new object[] { choices, false }));
            Assert.Equal(Enum.GetValues(typeof(Config.SpacingType)).Cast<object>(), offered(new object[] { choices, true }));
        }
    }
}
