// Stand-in for Revit's Autodesk.Revit.DB.DimensionSegment: one measured gap of a chained dimension.
namespace Autodesk.Revit.DB
{
    public class DimensionSegment
    {
        internal DimensionSegment(double value, XYZ origin)
        {
            Value = value;
            Origin = origin;
        }

        public double? Value { get; }

        public XYZ Origin { get; }

        public string ValueString => Value.HasValue ? System.Math.Round(Value.Value * 304.8).ToString(System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
    }
}
