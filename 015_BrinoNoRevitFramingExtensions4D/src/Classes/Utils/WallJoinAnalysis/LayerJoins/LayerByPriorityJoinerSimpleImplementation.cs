/*
 * Finds which layer of a connecting wall a given layer of the current wall joins to. Virtual
 * external and internal layers map straight to the matching virtual layer on the other wall. For
 * real layers, both walls' layer lists are first oriented using the wall normals and the vectors
 * toward the connection, and virtual layers are removed. The external corner joiner is then tried,
 * and the internal corner joiner only when that yields nothing for this layer.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.CompoundStructureExtensions.Classes;
using BrinoNo.CompoundStructureExtensions.Utilities;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using Autodesk.Revit.DB;
using HostObject = Autodesk.Revit.DB.HostObject;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class LayerByPriorityJoinerSimpleImplementation
    {
        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall, HostObject connectingWall,
            XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection, bool currentWallIsLNotButt)
        {
            //External Layer
            if (currentWallsLayer.IsAdditionalExternalVirtualLayer())
            {
                // Find returns null when the connecting wall has no such virtual layer.
                return HostObjectProfileUtilities.GetAllLayers(connectingWall)
                    .Find(l => l.IsAdditionalExternalVirtualLayer());
            }

            //Internal Layer
            if (currentWallsLayer.IsAdditionalInternalVirtualLayer())
            {
                return HostObjectProfileUtilities.GetAllLayers(connectingWall)
                    .Find(l => l.IsAdditionalInternalVirtualLayer());
            }

            
            XYZ CVector = currentWallVectorToConnection;
            XYZ CCVector = connectedWallVectorToConnection;
            // Each flag pairs one wall's normal with the vector given for the other wall. A true
            // flag reverses that wall's list, which flips which end the joiners read as the
            // external side.
            bool ConnectedVectorIsTowardsInterior = VectorUtils.IsVectorPointingToSide(connectingWall.GetHostObjectNormal(), CVector);
            bool CurrentVectorIsTowardsInterior = VectorUtils.IsVectorPointingToSide(currentWall.GetHostObjectNormal(), CCVector);
            List<CompoundStructureLayerInfo> connectedWallLayers = HostObjectProfileUtilities.GetAllLayers(connectingWall);
            List<CompoundStructureLayerInfo> currentWallLayers = HostObjectProfileUtilities.GetAllLayers(currentWall);
            if ( ConnectedVectorIsTowardsInterior)
            {
                connectedWallLayers.Reverse();
            }

            if ( CurrentVectorIsTowardsInterior)
            {
                currentWallLayers.Reverse();
            }
           
            // This virtual layer is set aside as the joiners' fallback. It is the internal one
            // normally, and the external one when the connected list was reversed.
            var externalCornerLayer = connectedWallLayers.Find(x => x.IsAdditionalInternalVirtualLayer());
            if (ConnectedVectorIsTowardsInterior)
            {
                externalCornerLayer =  connectedWallLayers.Find(x => x.IsAdditionalExternalVirtualLayer());
            }
            
            // Virtual layers are dropped before joining, so only real layers are paired; the
            // virtual layer enters only as that fallback.
            connectedWallLayers.RemoveAll(l => l.IsVirtualLayer());
            currentWallLayers.RemoveAll(l => l.IsVirtualLayer());
           

            ExternalCornerJoiner ex = new ExternalCornerJoiner(currentWallLayers, connectedWallLayers, currentWallIsLNotButt,
                externalCornerLayer);
            // Pairs are matched by LayerId. A missing pair and a pair with a null connected layer
            // both fall through to the internal corner.
            CompoundStructureLayerInfo connectedLayer = ex.ConnectExternalCorner()
                .FirstOrDefault(x => x.CurrentLayer.Layer.LayerId == currentWallsLayer.Layer.LayerId)?.LastConnectedLayer;
            
            
          
            //Internal Corner
            if (connectedLayer == null)
            {
                InternalCornerJoiner inN = new InternalCornerJoiner(currentWallLayers, connectedWallLayers, currentWallIsLNotButt,
                    externalCornerLayer);
                connectedLayer = inN.ConnectInternalCorner()
                    .FirstOrDefault(x => x.CurrentLayer.Layer.LayerId == currentWallsLayer.Layer.LayerId)?.LastConnectedLayer;
            }
          
            return connectedLayer;
        }
    }
}
