/*
 * Does the same join as the external corner, for the layers on the internal side of each wall's
 * core. ConnectInternalCorner keeps only the layers that come before each wall's first
 * core-boundary layer. The inner method walks the current wall's list from its start, one function
 * group at a time. Groups whose function also appears on the connected side are paired by the
 * helper the external joiner uses. Every other group gets one fallback layer, picked by join type.
 * Every internal layer of the current wall ends up in exactly one result pair.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.CompoundStructureExtensions.Classes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class InternalCornerJoiner
    {
        private readonly bool _currentWallIsLNotButt;
        private readonly List<CompoundStructureLayerInfo> _currentWallLayers;
        private readonly List<CompoundStructureLayerInfo> _connectedWallLayers;
        private readonly CompoundStructureLayerInfo _connectedWallsInternalCornerVirtualLayer;

        
        
        public InternalCornerJoiner(List<CompoundStructureLayerInfo> currentWallLayers, List<CompoundStructureLayerInfo> connectedWallLayers, bool currentWallIsLNotButt, CompoundStructureLayerInfo connectedWallsInternalCornerVirtualLayer)
        {
            _currentWallLayers = currentWallLayers;
            _connectedWallLayers = connectedWallLayers;
            _currentWallIsLNotButt = currentWallIsLNotButt;
            _connectedWallsInternalCornerVirtualLayer = connectedWallsInternalCornerVirtualLayer;
        }

        public List<ConnectedLayer> ConnectInternalCorner()
        {
            // Fresh lists are built here, so the RemoveAll calls below do not alter the stored
            // layer lists.
            var externalCornerCurrentWall = GetInternalCornerLayers(_currentWallLayers);
            var externalCornerConnectedWall = GetInternalCornerLayers(_connectedWallLayers);
            return ConnectInternalCornerInner(externalCornerCurrentWall, externalCornerConnectedWall);
        }

        private List<ConnectedLayer> ConnectInternalCornerInner(List<CompoundStructureLayerInfo> internalCornerCurrentWall,
            List<CompoundStructureLayerInfo> internalCornerConnectedWall)
        {
            var connectionCells = new List<ConnectedLayer>();
            var sameFunctionCurrentWallLayers = new List<CompoundStructureLayerInfo>();
            while (internalCornerCurrentWall.Any())
            {
                // Takes the first remaining layer, because this side is walked from its start.
                var lastLayer = internalCornerCurrentWall.FirstOrDefault();
                sameFunctionCurrentWallLayers = internalCornerCurrentWall.FindAll(x => x.Layer.Function == lastLayer.Layer.Function);
                internalCornerCurrentWall.RemoveAll(x => x.Layer.Function == lastLayer.Layer.Function);
                var sameFunctionConnectedWallLayers = internalCornerConnectedWall.FindAll(x => x.Layer.Function == lastLayer.Layer.Function);
                CompoundStructureLayerInfo connectedLayer = null;
               
                
                //Connect Same Layer
                if (sameFunctionConnectedWallLayers.Any())
                {
                    // Uses the same pairing as the external corner: index by index, reusing the
                    // last connected layer when the connected group is shorter.
                    connectionCells.AddRange(SameFunctionManyLayersConnectionHelperExternalCorner.ConnectOnOuterCorner(sameFunctionCurrentWallLayers, sameFunctionConnectedWallLayers,
                        _currentWallIsLNotButt));
                    continue;
                }
               
                //Connect Other Layers
               if (_currentWallIsLNotButt)
               {
                   // Example: for a current group with function 3, this takes the last internal
                   // layer of the connected wall with function 3 or higher, or else the connected
                   // wall's last core-boundary layer. Equal functions were already handled above,
                   // so in practice only higher numbers match.
                   connectedLayer = internalCornerConnectedWall.LastOrDefault(x => (int)x.Layer.Function >= (int)lastLayer.Layer.Function) ??
                                    _connectedWallLayers.LastOrDefault(x => x.IsInCoreBoundary);
               }
               else
               {
                   // In the false branch the first internal layer of the connected wall is used;
                   // if the connected wall has no internal layers, this stays null.
                   connectedLayer =
                       internalCornerConnectedWall.FirstOrDefault();
               }

                foreach (var cell in sameFunctionCurrentWallLayers)
                {
                    connectionCells.Add(new ConnectedLayer(cell, connectedLayer));
                }
            }
            
           
            return connectionCells;
        }

        private static List<CompoundStructureLayerInfo> GetInternalCornerLayers(List<CompoundStructureLayerInfo> wallLayers)
        {
            // With no core-boundary layer, FindIndex returns -1 and the loop does not run. With
            // the core first, the list is also empty.
            int indexOfFirstLayer = wallLayers.FindIndex(x => x.IsInCoreBoundary);
            var internalCornerLayers = new List<CompoundStructureLayerInfo>();
            for (int layerIndex = 0; layerIndex < indexOfFirstLayer; layerIndex++)
            {
                internalCornerLayers.Add(wallLayers[layerIndex]);
            }

            return internalCornerLayers;
        }

        
    }
}
