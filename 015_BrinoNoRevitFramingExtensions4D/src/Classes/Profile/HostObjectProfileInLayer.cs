using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.CompoundStructureExtensions.Classes;
using BrinoNo.CompoundStructureExtensions.Utilities;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// A host seen in one of its layers: the layer, its centre line and the plane through it that
    /// faces as the host does.
    /// </summary>
    public class HostObjectProfileInLayer
    {
        /// <summary>
        /// Members stand with their tops on the layer's profile.
        /// </summary>
        public static bool IS_TOP_JUSTIFICATION;

        private readonly CompoundStructureLayerInfo _layer;

        public HostObjectProfileInLayer(HostObject host, CompoundStructureLayerInfo layer)
        {
            Host = host;
            _layer = layer;
            XYZ origin = layer?.CenterCurve?.GetEndPoint(0);
            if (origin != null)
                ProfilePlane = new FrameDatumPlane(new FramingHost(host), Plane.CreateByNormalAndOrigin(host.GetHostObjectNormal(), origin));
        }

        public HostObject Host { get; }

        public FrameDatumPlane ProfilePlane { get; }

        public CompoundStructureLayerInfo GetCurrentLayer() => _layer;

        public double GetCurrentLayerWidth() => _layer?.Layer.Width ?? 0;

        /// <summary>
        /// The layer's centre line; width is the layer's width.
        /// </summary>
        public Curve GetCurrentLayerCurve(out double width, bool asCopy)
        {
            width = GetCurrentLayerWidth();
            return asCopy ? _layer?.CenterCurve?.Clone() : _layer?.CenterCurve;
        }
    }

    public static class HostObjectProfileInLayerUtils
    {
        /// <summary>
        /// The host in its layer that matches the given layer of another host: the first one of the
        /// same function on the same side of the core, else its first core layer.
        /// </summary>
        public static HostObjectProfileInLayer GetFrameHostsProfileInLayer(HostObject host, CompoundStructureLayerInfo neededLayer, object settings)
        {
            var layers = host.GetAllLayers();
            var layer = layers.FirstOrDefault(x => x.Layer.Function == neededLayer.Layer.Function && x.IsInCoreBoundary == neededLayer.IsInCoreBoundary
                    && x.IsExteriorFromCore == neededLayer.IsExteriorFromCore)
                ?? layers.FirstOrDefault(x => x.IsInCoreBoundary);
            return new HostObjectProfileInLayer(host, layer);
        }
    }
}
