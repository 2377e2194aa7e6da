/*
 * Chooses how to describe the layer of the connecting wall that the current wall's layer meets.
 * Unless useOldMethod is set, one of two joiners, picked by a static flag, looks for the connected
 * layer. A found layer is wrapped with a datum plane built from its centre curve on the connecting
 * wall. If no layer is found, or the old method is asked for, a profile-based
 * ConnectingLayerInfoOldMethod is returned instead.
 */
#region Namespaces

using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.CompoundStructureExtensions.Classes;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Geometry;

using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins;
#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class IConnectingLayerInfoFactory
    {
        /// <summary>
        /// Static and writable, so changing it affects every later Create call in the process.
        /// </summary>
        public static bool UseNewLayerByPriorityDetection = true;
        public static IConnectingLayerInfo Create(
            Wall connectingWall,
            Wall currentWall,
            CompoundStructureLayerInfo currentWallNeededLayer, 
            XYZ currentWallVectorToConnection,
            XYZ connectedWallVectorToConnection,
            bool useOldMethod = false,
            bool currentWallIsLNotButt = false)
        {
            
            if (!useOldMethod)
            {
                CompoundStructureLayerInfo connectedWallsCoreLayer = null;
                if (UseNewLayerByPriorityDetection)
                {
                    connectedWallsCoreLayer = LayerByPriorityJoinerTableImplementation.GetConnectedLayer(currentWallNeededLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection, currentWallIsLNotButt);
                }
                else
                {
                    connectedWallsCoreLayer = WallCoreLayerJoiner.GetConnectedLayer(currentWallNeededLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection);
                }
                // The chosen joiner can return null here, for example when no layer matches or
                // WallCoreLayerJoiner caught an exception; null falls through to the profile-based
                // fallback.
                if (connectedWallsCoreLayer != null)
                {
                    return new ConnectingLayerInfo(connectedWallsCoreLayer, WallCoreLayerJoiner.GetDatumPlane(connectedWallsCoreLayer.CenterCurve, new FramingHost(connectingWall)));
                }
            }

            return new ConnectingLayerInfoOldMethod(connectingWall, currentWallNeededLayer);
        }
    }
}
