/*
 * Pairs one compound-structure layer with a frame datum plane, so wall-join analysis can read the
 * layer's width and center curve and test curves and points against that plane. Width and curve
 * are read once in the constructor; intersection and projection are handed to the plane.
 */
using Autodesk.Revit.DB;
using BrinoNo.CompoundStructureExtensions;
using BrinoNo.CompoundStructureExtensions.Classes;
using BrinoNo.Revit.FramingExtensions4D.Classes.Settings;
using BrinoNo.Utilities.Extentions;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Extentions.WallJoinAnalyzerExtentions;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;

public class ConnectingLayerInfo : IConnectingLayerInfo
{
    private readonly CompoundStructureLayerInfo _layer;
    private readonly FrameDatumPlane _datumPlane;
    public Curve LayerCurve { get; }
    public double Width { get; }

    public ConnectingLayerInfo(CompoundStructureLayerInfo layer,
        FrameDatumPlane datumPlane)
    {
        _layer = layer;
        _datumPlane = datumPlane;
        // Width keeps the value read here, even if the layer changes later.
        Width = layer.Layer.Width;
        LayerCurve = layer.CenterCurve;
    }

    public XYZ GetIntersection(Curve curve)
    {
        var result = _datumPlane.CurvePlaneIntersection(curve, true);
        return result;
    }

    public XYZ Project(XYZ point)
    {
        // Delegates to the datum plane.
        return _datumPlane.PointProjectionOnPlane(point);
    }


    /// <summary>
    /// Gives callers the wrapped layer when width and curve are not enough.
    /// </summary>
    public CompoundStructureLayerInfo GetLayer()
    {
        return _layer;
    }
}
