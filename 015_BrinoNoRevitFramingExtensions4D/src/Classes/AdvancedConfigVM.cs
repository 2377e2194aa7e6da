namespace BrinoNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The advanced settings of a CNC export: nailing, trimming and marking of the parts.
    /// </summary>
    public class AdvancedConfigVM
    {
    }
}
