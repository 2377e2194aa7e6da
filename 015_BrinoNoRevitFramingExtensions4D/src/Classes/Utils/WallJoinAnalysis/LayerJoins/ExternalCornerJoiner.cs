/*
 * Finds, for each layer on the external side of the current wall's core, which layer of the
 * connected wall it meets at the corner. ConnectExternalCorner first cuts both walls' layer lists
 * down to the layers after their last core-boundary layer. The inner method then walks the current
 * wall's list from its end, one function group at a time. Groups whose function also appears on
 * the connected side are paired by SameFunctionManyLayersConnectionHelperExternalCorner. Other
 * groups all get one fallback layer, chosen by function number and join type.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.CompoundStructureExtensions.Classes;
using BrinoNo.CompoundStructureExtensions.Utilities;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class ExternalCornerJoiner
    {
        /// <summary>
        /// Selects between the two fallback rules in the inner method and is passed on to the
        /// pairing helper.
        /// </summary>
        private readonly bool _currentWallIsLNotButt;
        private readonly List<CompoundStructureLayerInfo> _currentWallLayers;
        private readonly List<CompoundStructureLayerInfo> _connectedWallLayers;
        /// <summary>
        /// Returned in the false branch when no external layer of the connected wall has a higher
        /// function number.
        /// </summary>
        private readonly CompoundStructureLayerInfo _connectedWallsExternalCornerVirtualLayer;
        
        
        public ExternalCornerJoiner(List<CompoundStructureLayerInfo> currentWallLayers, List<CompoundStructureLayerInfo> connectedWallLayers,
            bool currentWallIsLNotButt, CompoundStructureLayerInfo connectedWallsExternalCornerVirtualLayer)
        {
            _currentWallLayers = currentWallLayers;
            _connectedWallLayers = connectedWallLayers;
            _currentWallIsLNotButt = currentWallIsLNotButt;
            _connectedWallsExternalCornerVirtualLayer = connectedWallsExternalCornerVirtualLayer;
        }

        public List<ConnectedLayer> ConnectExternalCorner()
        {
            // GetExternalCornerLayers builds new lists, so the removals in the inner method leave
            // the stored layer lists untouched.
            List<CompoundStructureLayerInfo> externalCornerCurrentWall = GetExternalCornerLayers(_currentWallLayers);
            List<CompoundStructureLayerInfo> externalCornerConnectedWall = GetExternalCornerLayers(_connectedWallLayers);
            return ConnectExternalCornerInner(externalCornerCurrentWall, externalCornerConnectedWall);
        }

        private List<ConnectedLayer> ConnectExternalCornerInner(List<CompoundStructureLayerInfo> externalCornerCurrentWall, 
            List<CompoundStructureLayerInfo> externalCornerConnectedWall)
        {
            var connectionResults = new List<ConnectedLayer>();
            
            var sameFunctionCurrentWallLayers = new List<CompoundStructureLayerInfo>();
            // Each pass removes at least the last remaining layer, so the loop ends. The connected
            // wall's list is never shrunk, so several groups can match the same connected layer.
            while (externalCornerCurrentWall.Any())
            {
                var lastLayer = externalCornerCurrentWall.LastOrDefault();
                // The group keeps the original list order and includes layers of this function
                // that are not next to each other.
                sameFunctionCurrentWallLayers = externalCornerCurrentWall.FindAll(x => x.Layer.Function == lastLayer.Layer.Function);
                externalCornerCurrentWall.RemoveAll(x => x.Layer.Function == lastLayer.Layer.Function);
                var sameFunctionConnectedWallLayers = externalCornerConnectedWall.FindAll(x => x.Layer.Function == lastLayer.Layer.Function);
                CompoundStructureLayerInfo connectedLayer = null;
                
                
                //Connect Same Layer
                if (sameFunctionConnectedWallLayers.Any())
                {
                    connectionResults.AddRange(SameFunctionManyLayersConnectionHelperExternalCorner
                        .ConnectOnOuterCorner(sameFunctionCurrentWallLayers, 
                            sameFunctionConnectedWallLayers,
                            _currentWallIsLNotButt));
                    continue;
                }
               
                //Connect Other Layers
                if (_currentWallIsLNotButt)
                {
                    // Example: a current group with function 3 takes the last connected external
                    // layer whose function is below 3. If there is none, it takes the connected
                    // wall's last core-boundary layer.
                    connectedLayer = externalCornerConnectedWall.LastOrDefault(x => (int)x.Layer.Function < (int)lastLayer.Layer.Function)
                                     ?? _connectedWallLayers.LastOrDefault(x => x.IsInCoreBoundary);
                }
                else
                {
                    connectedLayer = externalCornerConnectedWall.FirstOrDefault(x => (int)x.Layer.Function > (int)lastLayer.Layer.Function) ?? _connectedWallsExternalCornerVirtualLayer;
                }

                foreach (var cell in sameFunctionCurrentWallLayers)
                {
                    connectionResults.Add(new ConnectedLayer(cell, connectedLayer));
                }
            }

            return connectionResults;
        }

        private static List<CompoundStructureLayerInfo> GetExternalCornerLayers(List<CompoundStructureLayerInfo> wallLayers)
        {
            // With no core-boundary layer the index is -1, and the whole list counts as external.
            int indexOfFirstLayer = wallLayers.FindLastIndex(x => x.IsInCoreBoundary);
            var externalCornerLayers = new List<CompoundStructureLayerInfo>() ;
            for (int layerIndex = indexOfFirstLayer+1; layerIndex < wallLayers.Count; layerIndex++)
            {
                externalCornerLayers.Add(wallLayers[layerIndex]);
            }

            return externalCornerLayers;
        }
    }
}
