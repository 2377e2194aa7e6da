using Autodesk.Revit.DB;
using BrinoNo.CompoundStructureExtensions.Classes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    /// <summary>
    /// The layer of the neighbouring wall that a layer runs into at a join, with the plane members
    /// of the layer are cut to.
    /// </summary>
    public interface IConnectingLayerInfo
    {
        Curve LayerCurve { get; }

        double Width { get; }

        XYZ GetIntersection(Curve curve);

        XYZ Project(XYZ point);

        CompoundStructureLayerInfo GetLayer();
    }
}
