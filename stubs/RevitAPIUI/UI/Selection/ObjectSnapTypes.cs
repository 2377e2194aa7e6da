// Stand-in for Revit's Autodesk.Revit.UI.Selection.ObjectSnapTypes: the snaps allowed while picking a point.
using System;

namespace Autodesk.Revit.UI.Selection
{
    [Flags]
    public enum ObjectSnapTypes
    {
        None = 0,
        Midpoints = 2,
        Intersections = 16,
        Perpendicular = 64,
        Points = 512,
    }
}
