using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Settings of the framing assemblies that a tool applies over the tool settings.
    /// </summary>
    public interface IFramingAssembliesDynamicSettings
    {
        void ApplyDynamicSettings(ToolSettings toolSettings, Document doc);
    }
}
