// Stand-in for Revit's Autodesk.Revit.UI.Selection.ObjectSnapTypes: the snaps allowed while picking a point.
using System;

namespace Autodesk.Revit.UI.Selection
{
    [Flags]
    public enum ObjectSnapTypes
    {
        None = 0,
        Endpoints = 1,
        Midpoints = 2,
        Nearest = 4,
        WorkPlaneGrid = 8,
        Intersections = 16,
        Centers = 32,
        Perpendicular = 64,
        Tangents = 128,
        Quadrants = 256,
        Points = 512,
    }
}
