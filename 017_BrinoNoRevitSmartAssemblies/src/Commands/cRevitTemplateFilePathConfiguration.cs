using System.IO;
using System.Linq;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Asks for the Revit project the smart assemblies take their project standards and annotation
    /// symbols from, and keeps its path with the smart assembly configurations.
    /// </summary>
    public class cRevitTemplateFilePathConfiguration : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var settings = RevitTemplateSettings.Get();
            var form = Ask("cTemplateProjectLocation", Enumerable.Empty<string>(), settings.TemplateFilePath ?? "");
            if (form == null)
            {
                return Result.Cancelled;
            }
            settings.TemplateFilePath = form.ReturnValue;
            settings.Persist();
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// The path of the template project, kept in the folder of the smart assembly configurations.
    /// </summary>
    public class RevitTemplateSettings
    {
        public string TemplateFilePath { get; set; }

        private static string GetFullPath()
        {
            return Path.Combine(AssemblyViewConfigRepository.GetPath(), "RevitTemplateSettings.xml");
        }

        public static RevitTemplateSettings Get()
        {
            return ApplicationData.DeserializeXmlFromPath(typeof(RevitTemplateSettings), GetFullPath(), true) as RevitTemplateSettings ?? new RevitTemplateSettings();
        }

        public void Persist()
        {
            Directory.CreateDirectory(AssemblyViewConfigRepository.GetPath());
            ApplicationData.SerializeXmlWithPath(this, GetFullPath());
        }
    }
}
