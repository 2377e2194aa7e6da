using Autodesk.Revit.DB;

namespace BrinoNo.CompoundStructureExtensions.Classes
{
    /// <summary>
    /// One layer of a host's compound structure as it stands in the host: whether it lies in the
    /// core or on the core's exterior side, and its centre line. A virtual layer stands for what is
    /// added on the exterior or interior face beyond the type's own layers.
    /// </summary>
    public class CompoundStructureLayerInfo
    {
        private readonly bool _isAdditionalExternalVirtualLayer;
        private readonly bool _isAdditionalInternalVirtualLayer;

        public CompoundStructureLayerInfo(HostObject host, CompoundStructureLayer layer, bool isInCoreBoundary, bool isExteriorFromCore, Curve centerCurve,
            bool isAdditionalExternalVirtualLayer = false, bool isAdditionalInternalVirtualLayer = false)
        {
            Host = host;
            Layer = layer;
            IsInCoreBoundary = isInCoreBoundary;
            IsExteriorFromCore = isExteriorFromCore;
            CenterCurve = centerCurve;
            _isAdditionalExternalVirtualLayer = isAdditionalExternalVirtualLayer;
            _isAdditionalInternalVirtualLayer = isAdditionalInternalVirtualLayer;
        }

        public HostObject Host { get; }

        public CompoundStructureLayer Layer { get; }

        public bool IsInCoreBoundary { get; }

        public bool IsExteriorFromCore { get; }

        public Curve CenterCurve { get; }

        public bool IsVirtualLayer() => _isAdditionalExternalVirtualLayer || _isAdditionalInternalVirtualLayer;

        public bool IsAdditionalExternalVirtualLayer() => _isAdditionalExternalVirtualLayer;

        public bool IsAdditionalInternalVirtualLayer() => _isAdditionalInternalVirtualLayer;

        /// <summary>
        /// The same layer of the same host.
        /// </summary>
        public bool EqualsTo(CompoundStructureLayerInfo other)
        {
            return other != null && other.Host?.Id == Host?.Id && other.Layer.LayerId == Layer.LayerId
                && other._isAdditionalExternalVirtualLayer == _isAdditionalExternalVirtualLayer
                && other._isAdditionalInternalVirtualLayer == _isAdditionalInternalVirtualLayer;
        }
    }
}
