/*
 * Exposes the length, width and height of an item, each as a line.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Model.Interfaces
{
    public interface IMeasurable
    {
        Line LengthCurve { get; }

        Line WidthCurve { get; }

        Line HeightCurve { get; }
    }
}
