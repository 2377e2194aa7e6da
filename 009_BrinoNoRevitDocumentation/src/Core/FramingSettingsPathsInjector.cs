/*
 * Declares five parameterless methods, one per tool, that set that tool's settings path or
 * settings.
 */
namespace BrinoNo.Revit.Documentation.Core
{
    public interface FramingSettingsPathsInjector
    {
        void SetSmartSheetsToolSettingsPath();
        void SetCltToolSettings();
        void SetSortMarkToolSettingsPath();
        void SetSmartAssembliesToolSettingsPath();
        void SetSmartDimensionsToolSettingsPath();
    }
}
