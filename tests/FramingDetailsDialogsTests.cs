using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.UI_Controls.Stud;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.MessageViewModels;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using BrinoNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Xunit;

namespace BrinoNo.Tests
{
    /// <summary>
    /// The framing tools' dialogs as their view models run them: the dimensioning configuration
    /// window and its name prompt, the smart-details tabs and groups, and the stud spacing choices.
    /// The dimensioning configurations are kept in a folder of their own.
    /// </summary>
    public class FramingDetailsDialogsTests : IDisposable
    {
        private readonly string _configurations = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));
        private readonly string _language = Ac.Mui.Localization.Language;

        public void Dispose()
        {
            Ac.Mui.Localization.Language = _language;
            if (Directory.Exists(_configurations)) Directory.Delete(_configurations, true);
        }

        private MainTreeViewModelProvider Configurations() =>
            new MainTreeViewModelProvider(new ItemsProvider(null, _configurations, _configurations, false), null, null, true, true);

        [Fact]
        public void TheDimensioningConfigurationWindowKeepsTheEditsOnOkAndDropsThemOnCancel()
        {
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
            bool okWithNegativeOffset = accepted.OkCommand.CanExecute(null);
            settings.Offset = 2;
            settings.Name = "Beams";
            accepted.OkCommand.Execute(null);

            Assert.Equal(name, cancelled.Configurations.CurrentConfiguration.Name);
            Assert.True(cancelled.Configurations.CurrentConfiguration.MeasureVertical);
            Assert.False(okWithNegativeOffset);
            var saved = Configurations().Configurations.Single();
            Assert.Equal(("Beams", 2.0), (saved.Name, saved.Offset));
        }

        [Fact]
        public void TheNamePromptTakesOnlyAChangedValidUnreservedName()
        {
            var prompt = new GetValueViewModel("Beams");
            prompt.SetReservedValues(new[] { "Walls" });
            var closed = new List<bool>();
            prompt.Close += closed.Add;
            int refreshed = 0;
            prompt.OkCommand.CanExecuteChanged += (s, e) => refreshed++;

            var accepted = new[] { "Beams", "Walls", "", "a/b", "Studs.", "Studs" }.Select(x =>
            {
                prompt.Value = x;
                return prompt.OkCommand.CanExecute(null);
            }).ToList();
            prompt.OkCommand.Execute(null);

            Assert.Equal(new[] { false, false, false, false, false, true }, accepted);
            Assert.Equal(6, refreshed);
            Assert.Equal(new[] { true }, closed);
        }

        [Fact]
        public void ASmartDetailsTabIsTitledByItsPriorityAndShowsThePictureOfTheLanguageInUse()
        {
            var english = new LineEndFacesTab2();
            Ac.Mui.Localization.Language = "de";
            var german = new PointBasedTab3();

            Assert.Equal(("LineEndFacesTab2", "Detail Priority 2"), (english.TAG, english.DisplayName));
            Assert.Equal("pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png", english.TabInnerImage);
            Assert.EndsWith("\\Tabs\\PointTopBottomFacesTree_Tab1_2D_X_DE.png", german.TabInnerImage);
        }

        [Fact]
        public void AConfigurationGroupIsTheSameGroupByItsIdAndTheNotAssignedGroupIsNoGroup()
        {
            var group = new ConfigurationGroupItem("7", "Walls");

            Assert.True(group.IsValidConfigurationGroup());
            Assert.False(ConfigurationGroupItem.GetNotAssignedItem().IsValidConfigurationGroup());
            Assert.Equal(group, new ConfigurationGroupItem("7", "Walls renamed"));
        }

        [Fact]
        public void TheStudSpacingChoicesOfferBothFreeEndsOnlyWhereTheyAreShown()
        {
            var choices = (MultilangEnumerationExtension.EnumerationMember[])new MultilangEnumerationExtension(typeof(Config.SpacingType)).ProvideValue(null);
            var converter = new StudSpacingTypeConverter();

            var offered = new Func<object[], IEnumerable<object>>(values =>
                ((MultilangEnumerationExtension.EnumerationMember[])converter.Convert(values, typeof(object), null, CultureInfo.InvariantCulture)).Select(x => x.Value));

            Assert.DoesNotContain(Config.SpacingType.FreeBoth, offered(new object[] { choices }));
            Assert.DoesNotContain(Config.SpacingType.FreeBoth, offered(new object[] { choices, false }));
            Assert.Equal(Enum.GetValues(typeof(Config.SpacingType)).Cast<object>(), offered(new object[] { choices, true }));
        }
    }
}
