/*
 * Resolves the connected layer with a join table of layer pairs. Both walls' layer lists are
 * ordered by side, as in the other joiners. Virtual additional external and internal layers map
 * straight to the connecting wall's matching virtual layer, and other virtual and membrane layers
 * are dropped. A selected non-core layer is handed to LayerByPriorityJoinerSimpleImplementation,
 * while a core layer is looked up in a JoinTable whose orientation depends on
 * currentWallIsLNotButt. Exceptions are not caught here.
 */
using BrinoNo.CompoundStructureExtensions.Classes;
using BrinoNo.CompoundStructureExtensions.Utilities;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class LayerByPriorityJoinerTableImplementation
    {
        public static CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall, HostObject connectingWall, XYZ currentWallVectorToConnection, XYZ connectedWallVectorToConnection, bool currentWallIsLNotButt)
        {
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
            CompoundStructureLayerInfo result = null;
            if (currentWallsLayer.IsAdditionalExternalVirtualLayer())
            {
                // Find returns the first match in side order, or null when the connecting wall has
                // no such virtual layer.
                return connectedWallLayersSorted.Find(l => l.IsAdditionalExternalVirtualLayer());
            }
            if (currentWallsLayer.IsAdditionalInternalVirtualLayer())
            {
                return connectedWallLayersSorted.Find(l => l.IsAdditionalInternalVirtualLayer());
            }
            // Virtual layers are removed only after the checks above, so those checks can still
            // match them. Removing membranes as well keeps them out of the table's rows and
            // columns.
            connectedWallLayersSorted.RemoveAll(l => l.IsVirtualLayer());

            currentWallLayersSorted.RemoveAll(l => l.IsVirtualLayer());
            currentWallLayersSorted.RemoveAll(l => l.Layer.Function == MaterialFunctionAssignment.Membrane);
            connectedWallLayersSorted.RemoveAll(l => l.Layer.Function == MaterialFunctionAssignment.Membrane);

            bool coreEncounteredBeforeSelectedLayer = false;
            bool coreEncounteredAfterSelectedLayer = false;
            foreach (var currentLayer in currentWallLayersSorted)
            {
                // Layers are matched by LayerId. If the selected layer was removed above, no entry
                // matches, the loop ends without delegating, and the table is used.
                if (currentLayer.Layer.LayerId == currentWallsLayer.Layer.LayerId)
                {
                    if (!currentLayer.IsInCoreBoundary)
                    {
                        // Non-core layers get the same vectors and flag, passed on unchanged.
                        return LayerByPriorityJoinerSimpleImplementation.GetConnectedLayer(currentWallsLayer, currentWall, connectingWall, currentWallVectorToConnection, connectedWallVectorToConnection, currentWallIsLNotButt);
                    }
                    break;
                }
                else
                {
                    if (currentLayer.IsInCoreBoundary)
                    {
                        coreEncounteredBeforeSelectedLayer = true;
                    }
                }
            }
            if (result == null)
            {
                if (currentWallIsLNotButt)
                {
                    // With the flag set, rows are the current wall's layers and columns the
                    // connecting wall's; for example, four current and three connected layers give
                    // a 4 by 3 table.
                    JoinTableCell[,] tableLNotButt = new JoinTableCell[currentWallLayersSorted.Count, connectedWallLayersSorted.Count];
                    for (int i = 0; i < tableLNotButt.GetLength(0); i++)
                    {
                        for (int j = 0; j < tableLNotButt.GetLength(1); j++)
                        {
                            tableLNotButt[i, j] = new JoinTableCell(currentWallLayersSorted[i], connectedWallLayersSorted[j]);
                        }
                    }
                    result = new JoinTable(tableLNotButt, currentWallIsLNotButt).GetConnectedLayer(currentWallsLayer);
                }
                else
                {
                    // Otherwise the table is transposed: the connecting wall's layers are rows and
                    // the current wall's layers are columns. The lookup method that expects the
                    // current wall in columns is used.
                    JoinTableCell[,] table = new JoinTableCell[connectedWallLayersSorted.Count, currentWallLayersSorted.Count];
                    for (int i = 0; i < table.GetLength(0); i++)
                    {
                        for (int j = 0; j < table.GetLength(1); j++)
                        {
                            table[i, j] = new JoinTableCell(connectedWallLayersSorted[i], currentWallLayersSorted[j]);
                        }
                    }
                    result = new JoinTable(table, currentWallIsLNotButt).GetConnectedLayerCurrentWallIsInColumnLisInRow(currentWallsLayer);
                }
            }
            return result;
        }
    }
}
