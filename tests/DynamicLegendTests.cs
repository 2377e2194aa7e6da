using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.DynamicLegend.Commands;
using Xunit;

namespace BrinoNo.Tests
{
    public class DynamicLegendTests
    {
        private static string CaptureConsole(Action action)
        {
            TextWriter old = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(old); }
            return writer.ToString();
        }

        private static UIApplication OpenProject(out Document document)
        {
            document = new Document("Legend project");
            var application = new Application();
            application.Activate(document);
            return new UIApplication(application);
        }

        private static string[] LoadedFamilies(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(Family)).Select(f => f.Name).OrderBy(n => n).ToArray();

        [Fact]
        public void LicenceRefusesTheLegendCommandsAndTellsTheUser()
        {
            UIApplication uiApp = OpenProject(out Document document);
            Result result = Result.Succeeded;
            string shown = CaptureConsole(() => result = new CommandLoadExampleTags().Start(uiApp));

            Assert.NotEqual(Result.Succeeded, result);
            Assert.Contains("Dialog", shown);
            Assert.Contains("licence", shown);
            Assert.Empty(LoadedFamilies(document));
        }

        [Fact]
        public void ExampleTagsAreLoadedFromTheLibraryOnce()
        {
            UIApplication uiApp = OpenProject(out Document document);
            var core = new BrinoNo.Revit.DynamicLegend.Core.Core { uiApp = uiApp, action = "LoadExampleTags" };

            string shown = CaptureConsole(core.StartWithProtection);

            Assert.Equal(Result.Succeeded, core.Result);
            Assert.Equal(new[] { "M_SM_Legend Component Dimension", "M_SM_Legend Parameter Text" }, LoadedFamilies(document));
            FamilySymbol tag = new FilteredElementCollector(document).OfClass(typeof(AnnotationSymbolType)).Cast<FamilySymbol>().Single();
            Assert.Equal("M_SM_Legend Parameter Text", tag.FamilyName);
            Assert.Contains("was loaded from", shown);
            Assert.False(document.IsModifiable);

            shown = CaptureConsole(core.StartWithProtection);
            Assert.Equal(2, LoadedFamilies(document).Length);
            Assert.DoesNotContain("could not be loaded", shown);
        }
    }
}
