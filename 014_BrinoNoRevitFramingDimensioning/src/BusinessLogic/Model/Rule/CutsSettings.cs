namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Whether the faces between an element's outer faces (cuts, steps, openings) are dimensioned
    /// too, as a chain beside the overall dimension.
    /// </summary>
    public class CutsSettings
    {
        public bool MeasureCutFaces { get; set; }
    }
}
