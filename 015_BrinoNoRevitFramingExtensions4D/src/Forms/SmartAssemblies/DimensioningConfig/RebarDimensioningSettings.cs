/*
 * Groups five face-visibility settings, one for each way a rebar can lie in a view. Each starts
 * with only the front face dimensioned.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The faces dimensioned for each way a rebar lies in a view.
    /// </summary>
    public class RebarDimensioningSettings
    {
        /// <summary>
        /// Each property gets its own instance, so changing the faces for one case leaves the
        /// others unchanged.
        /// </summary>
        public DimensioningVisibility ParallelToViewPlane { get; set; } = new DimensioningVisibility();

        public DimensioningVisibility PerpendicularToViewPlane { get; set; } = new DimensioningVisibility();

        public DimensioningVisibility ParallelBarSetsInView { get; set; } = new DimensioningVisibility();

        public DimensioningVisibility SingleBarInView { get; set; } = new DimensioningVisibility();

        public DimensioningVisibility CommonDimensioningInView { get; set; } = new DimensioningVisibility();
    }
}
