/*
 * Finds which layer of a connecting wall a given layer of the current wall runs into at a join.
 * Both joiners first order the connecting wall's layers by which side of it the current wall
 * meets, reversing them when the current wall's vector to the connection points to the connecting
 * wall's normal side. LayersByPriorityJoiner then narrows them to core, interior or exterior
 * layers and returns the first one the current layer cannot pass by function priority.
 * WallCoreLayerJoiner instead matches structural core layers by their index. An exception in
 * either lookup yields null, and GetDatumPlane builds the frame plane for a layer curve.
 */
using BrinoNo.CompoundStructureExtensions.Classes;
using BrinoNo.CompoundStructureExtensions.Utilities;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public class LayersByPriorityJoiner
    {

        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall, HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection)
        {
            try
            {
                List<CompoundStructureLayerInfo> layersPriorityAscending = GetLayersToAnalyze(currentWallsLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection);
                // Scans in order and returns the first layer that stops the current layer; if
                // every candidate can be passed, or the list is empty, the method returns null.
                for (int i = 0; i < layersPriorityAscending.Count; i++)
                {
                    CompoundStructureLayerInfo connectedWallsLayer = layersPriorityAscending[i];
                    if (!CanPass(currentWallsLayer, connectedWallsLayer))
                    {
                        return connectedWallsLayer;
                    }
                }
            }
            catch
            {

            }
            return null;
        }

        private static List<CompoundStructureLayerInfo> GetLayersToAnalyze(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall, HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection)
        {
            //Проверим стороны стен

            //Примечание:
            // Нормаль стены всегда направлена из её внутреннего слоя во внешний слой
            // По этому можно определить с какой стороны стоит противоположная стена
            // и исходя из этого определить какие слои стен находятся со стороны подключаемой стены
            XYZ connectingWallNormal = connectingWall.GetHostObjectNormal();
            XYZ currentWallNormal = currentWall.GetHostObjectNormal();

            XYZ currentVectorToConnection = currentWallVectorToConnection;
            XYZ connectedVectorToConnection = connectedWallVectorToConnection;

            // Each flag records on which side of the other wall's normal a vector to the
            // connection points. The first flag decides the order of the connected list, and both
            // flags together pick the layer group below.
            bool isCurrentVectorPointingToConnectedWallNormalSide = connectingWallNormal.IsVectorPointingToSide(currentVectorToConnection);
            bool isConnectingVectorPointingToCurrentWallNormalSide = currentWallNormal.IsVectorPointingToSide(connectedVectorToConnection);

            List<CompoundStructureLayerInfo> connectedWallLayersSorted = connectingWall.GetAllLayers();
            List<CompoundStructureLayerInfo> currentWallLayersSorted = currentWall.GetAllLayers();

            if (isCurrentVectorPointingToConnectedWallNormalSide)
            {
                connectedWallLayersSorted.Reverse();
            }
            if (isConnectingVectorPointingToCurrentWallNormalSide)
            {
                currentWallLayersSorted.Reverse();
            }

            LayerFunction layersToAnalyze = LayerFunction.All;
            // A core layer considers every connected layer, core ones included.
            if (currentWallsLayer.IsInCoreBoundary)
            {
                layersToAnalyze = LayerFunction.All;
            }
            else if (currentWallsLayer.IsExteriorFromCore)
            {
                // For an exterior layer the choice depends on whether the two flags agree: equal
                // flags (both true or both false) give Internal, and differing flags give
                // External. For example, a connecting flag of true and a current flag of false
                // select External.
                if (isConnectingVectorPointingToCurrentWallNormalSide)
                {
                    layersToAnalyze = isCurrentVectorPointingToConnectedWallNormalSide ? LayerFunction.Internal : LayerFunction.External;
                }
                else
                {
                    layersToAnalyze = isCurrentVectorPointingToConnectedWallNormalSide ? LayerFunction.External : LayerFunction.Internal;
                }
            }
            else
            {
                // An interior layer takes the opposite choice: equal flags give External, and
                // differing flags give Internal.
                if (isConnectingVectorPointingToCurrentWallNormalSide)
                {
                    layersToAnalyze = isCurrentVectorPointingToConnectedWallNormalSide ? LayerFunction.External : LayerFunction.Internal;
                }
                else
                {
                    layersToAnalyze = isCurrentVectorPointingToConnectedWallNormalSide ? LayerFunction.Internal : LayerFunction.External;
                }
            }

            return FilterLayers(connectedWallLayersSorted, layersToAnalyze);
        }

        private static List<CompoundStructureLayerInfo> FilterLayers(List<CompoundStructureLayerInfo> layers, LayerFunction layersToAnalyze)
        {
            // FindAll returns new lists in the same order. Internal keeps non-core layers that are
            // not exterior, and External keeps non-core exterior layers.
            if (layersToAnalyze == LayerFunction.Internal)
            {
                return layers.FindAll(x => !x.IsInCoreBoundary && !x.IsExteriorFromCore);
            }
            else if (layersToAnalyze == LayerFunction.External)
            {
                return layers.FindAll(x => !x.IsInCoreBoundary && x.IsExteriorFromCore);
            }
            else
            {
                // All returns the given list itself, unfiltered.
                return layers;
            }
        }
        /// <summary>
        /// CanPass is true when the connected layer's function enum value is greater than the
        /// current layer's, so the current layer goes through it. A core current layer also passes
        /// every non-core layer, so only a core layer can stop it. Example: a core Structure layer
        /// meeting a core Structure layer gives rez true and CanPass false, and that layer is
        /// returned.
        /// </summary>
        private static bool CanPass(CompoundStructureLayerInfo currentWallsLayer, CompoundStructureLayerInfo passThroughLayer)
        {
            bool rez = false;
            if (currentWallsLayer.IsInCoreBoundary)
            {
                if(passThroughLayer.IsInCoreBoundary)
                {
                    rez = passThroughLayer.Layer.Function <= currentWallsLayer.Layer.Function;
                }
                else
                {
                    rez = false;
                }
            }
            else
            {
                rez = passThroughLayer.Layer.Function <= currentWallsLayer.Layer.Function;
            }
            return !rez;
        }
    }


    public class WallCoreLayerJoiner
    {
        /// <summary>
        /// Picks the plane type from the host's location curve rather than the layer curve. A Wall
        /// parent whose location is an Arc gets an arc datum plane from the layer curve cast to
        /// Arc, which is null if that curve is not an Arc. Any other host gets a plane with the
        /// datum's Normal through the layer curve's start point. If a step throws, whatever result
        /// holds at that moment is returned, so a datum created before NewPlane threw comes back
        /// without FramePlane set here.
        /// </summary>
        public static FrameDatumPlane GetDatumPlane(Curve currentLayerCurve, Framing.FramingServices.FramingHost host)
        {
            FrameDatumPlane result = null;
            try
            {
                bool isArcFrameHost = false;
                if (host.ParentHost is Wall)
                {
                    Curve c = host.DirectFrameHost.GetLocationCurveCurve();
                    isArcFrameHost = c is Arc;
                }
                if (isArcFrameHost)
                {
                    //We Have Arc
                    Arc arc = currentLayerCurve as Arc;
                    //SETUP OUR CURRENT DATUM DETAILS
                    result = FrameDatumPlane.GetArcFrameDatumPlane(arc, host);
                }
                else
                {
                    result = new FrameDatumPlane(host, null);
                    result.FramePlane = result.Normal.NewPlane(currentLayerCurve.GetEndPoint(0));
                }
            }
            catch
            {

            }
            return result;
        }
        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall, HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection)
        {
            try
            {
                // Only structural core layers are matched; any other layer gets null, which sends
                // the factory to its fallback.
                if (!currentWallsLayer.IsInCoreBoundary || !(currentWallsLayer.Layer.Function == MaterialFunctionAssignment.Structure)) return null;

                //Проверим стороны стен

                //Примечание:
                // Нормаль стены всегда направлена из её внутреннего слоя во внешний слой
                // По этому можно определить с какой стороны стоит противоположная стена
                // и исходя из этого определить какие слои стен находятся со стороны подключаемой стены
                XYZ connectingWallNormal = connectingWall.GetHostObjectNormal();
                XYZ currentWallNormal = currentWall.GetHostObjectNormal();

                XYZ currentVectorToConnection = currentWallVectorToConnection;
                XYZ connectedVectorToConnection = connectedWallVectorToConnection;

                bool isCurrentVectorPointingToConnectedWallNormalSide = connectingWallNormal.IsVectorPointingToSide(currentVectorToConnection);
                bool isConnectingVectorPointingToCurrentWallNormalSide = currentWallNormal.IsVectorPointingToSide(connectedVectorToConnection);

                List<CompoundStructureLayerInfo> connectedWallLayersSorted = connectingWall.GetAllLayers();
                List<CompoundStructureLayerInfo> currentWallLayersSorted = currentWall.GetAllLayers();
                if (isCurrentVectorPointingToConnectedWallNormalSide)
                {
                    connectedWallLayersSorted.Reverse();
                }
                if (isConnectingVectorPointingToCurrentWallNormalSide)
                {
                    currentWallLayersSorted.Reverse();
                }

                // Counts structural core layers in the ordered current wall list up to the
                // selected one, giving its zero-based index from that side. Example: three
                // structural core layers with the selected one second give 1. If EqualsTo never
                // matches, the count ends at the last index.
                int currentWallStructuralCoreLayerCounter = -1;
                for (int i = 0; i < currentWallLayersSorted.Count; i++)
                {
                    var currentLayer = currentWallLayersSorted[i];
                    if (currentLayer.IsInCoreBoundary && currentLayer.Layer.Function == MaterialFunctionAssignment.Structure)
                    {
                        currentWallStructuralCoreLayerCounter++;
                        if (currentLayer.EqualsTo(currentWallsLayer))
                        {
                            break;
                        }
                    }
                }
                // The index is looked up among the connected wall's structural core layers, in
                // their own order.
                CompoundStructureLayerInfo result = FindCoreStructuralLayerInConnectedWall(connectedWallLayersSorted, currentWallStructuralCoreLayerCounter);
                if (result != null) { return result; }

            }
            catch
            {

            }
            return null;
        }

        private class ConnectedCoreStructuralLayersPair
        {
            public CompoundStructureLayerInfo CurrentLayer;
            public CompoundStructureLayerInfo ConnectedLayer;

            public ConnectedCoreStructuralLayersPair(CompoundStructureLayerInfo currentLayer, CompoundStructureLayerInfo connectedLayer)
            {
                CurrentLayer = currentLayer;
                ConnectedLayer = connectedLayer;
            }
        }
        private static CompoundStructureLayerInfo FindCoreStructuralLayerInConnectedWall(List<CompoundStructureLayerInfo> connectedWallLayers, int currentWallStructuralCoreLayerCounter)
        {
            try
            {
                // Keys run 0, 1, 2 and so on in list order, so Keys.Max() is the last structural
                // core layer.
                int connectedLayerCounter = -1;
                Dictionary<int, CompoundStructureLayerInfo> connectedWallStructuralCoreLayerCounters = new Dictionary<int, CompoundStructureLayerInfo>();
                foreach (var connectedLayer in connectedWallLayers)
                {
                    if (connectedLayer.IsInCoreBoundary && connectedLayer.Layer.Function == MaterialFunctionAssignment.Structure)
                    {
                        connectedWallStructuralCoreLayerCounters.Add(++connectedLayerCounter, connectedLayer);
                    }
                }
                // A matching index returns that layer. A connected wall with fewer structural core
                // layers returns its last one; for example, index 2 against two layers returns key
                // 1. A wall with none returns null.
                if (connectedWallStructuralCoreLayerCounters.ContainsKey(currentWallStructuralCoreLayerCounter))
                {
                    return connectedWallStructuralCoreLayerCounters[currentWallStructuralCoreLayerCounter];
                }
                else if (connectedWallStructuralCoreLayerCounters.Values.Any())
                {
                    return connectedWallStructuralCoreLayerCounters[connectedWallStructuralCoreLayerCounters.Keys.Max()];
                }
            }
            catch
            {

            }
            return null;
        }
    }
}
