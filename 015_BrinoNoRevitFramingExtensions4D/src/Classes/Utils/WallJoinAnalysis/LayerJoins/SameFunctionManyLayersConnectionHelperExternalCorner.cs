/*
 * Pairs the layers of one function group on the current wall with the layers of the same function
 * on the connected wall. ConnectOnOuterCorner, called by both corner joiners, matches layers by
 * position. Once the connected group runs out, it reuses that group's last layer. Two private
 * helpers build and fill a boolean connection matrix of row and column layers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.CompoundStructureExtensions.Classes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class SameFunctionManyLayersConnectionHelperExternalCorner
    {
        public static List<ConnectedLayer> ConnectOnOuterCorner
            (List<CompoundStructureLayerInfo> currentWallSameFunctionGroup, List<CompoundStructureLayerInfo> connectedWallSameFunctionGroup,
                bool currentWallIsLNotButt)
        {
            List<ConnectedLayer> connectionResults = new List<ConnectedLayer>();
            for (int i = 0; i < currentWallSameFunctionGroup.Count; i++)
            {
                // The current group's last layer is handled separately. When the flag is true it
                // always takes the connected group's last layer, even if a partner with the same
                // index exists.
                if (i == currentWallSameFunctionGroup.Count - 1)
                {
                    if (currentWallIsLNotButt)
                    {
                        connectionResults.Add(new ConnectedLayer(currentWallSameFunctionGroup[i], connectedWallSameFunctionGroup.LastOrDefault()));
                        continue;
                    }

                    if (i < connectedWallSameFunctionGroup.Count)
                    {
                        connectionResults.Add(new ConnectedLayer(currentWallSameFunctionGroup[i], connectedWallSameFunctionGroup[i]));
                    }
                    else
                    {
                        connectionResults.Add(new ConnectedLayer(currentWallSameFunctionGroup[i], connectedWallSameFunctionGroup.LastOrDefault()));
                    }
                    continue;
                }
                
                // Example: 3 current and 2 connected layers give (0,0), (1,1), (2,1) under either
                // flag. 2 current and 3 connected give (0,0), (1,1) when the flag is false, but
                // (0,0), (1,2) when it is true.
                if (i < connectedWallSameFunctionGroup.Count)
                {
                    connectionResults.Add(new ConnectedLayer(currentWallSameFunctionGroup[i], connectedWallSameFunctionGroup[i]));
                }
                else
                {
                    connectionResults.Add(new ConnectedLayer(currentWallSameFunctionGroup[i], connectedWallSameFunctionGroup.LastOrDefault()));
                }
            }
            return connectionResults;
        }

        /// <summary>
        /// For each row, scanning from the last column down, every cell at or left of the rightmost
        /// true becomes true. For example, F,T,F,T becomes all true, and F,T,F,F becomes T,T,F,F.
        /// </summary>
        private static void FinnishConnectionMatrix(bool[,] connectionMatrix)
        {
            //Finnish matrix
            for (int row = 0; row < connectionMatrix.GetLength(0); row++)
            {
                bool startChecking = false;
                for (int column = connectionMatrix.GetLength(1) - 1; column >= 0; column--)
                {
                    if (connectionMatrix[row, column] == true)
                    {
                        startChecking = true;
                    }

                    if (startChecking)
                    {
                        connectionMatrix[row, column] = true;
                    }
                }
            }
        }

        private static bool[,] Connect(List<int> sameFunctionLayersToInnerCornerSide, 
            List<int> sameFunctionLayersToInnerCornerSideOnColumn)
        {
            // Reverse changes the caller's lists in place.
            sameFunctionLayersToInnerCornerSide.Reverse();
            sameFunctionLayersToInnerCornerSideOnColumn.Reverse();
            bool[,] connectionMatrix = new bool[sameFunctionLayersToInnerCornerSide.Count, sameFunctionLayersToInnerCornerSideOnColumn.Count];

            for (int i = 0; i < sameFunctionLayersToInnerCornerSide.Count; i++)
            {
                if (sameFunctionLayersToInnerCornerSideOnColumn.Count > i)
                {
                    // Rows and columns are paired along the diagonal as far as the shorter list
                    // reaches.
                    connectionMatrix[i, i] = true;
                }
            }

            // Extra columns all go to the last row, and extra rows to the last column. For
            // example, 2 rows and 4 columns set (0,0), (1,1), (1,2), (1,3).
            for (int i = sameFunctionLayersToInnerCornerSide.Count; i < sameFunctionLayersToInnerCornerSideOnColumn.Count; i++)
            {
                connectionMatrix[sameFunctionLayersToInnerCornerSide.Count-1, i] = true;
            }
            
            for (int i = sameFunctionLayersToInnerCornerSideOnColumn.Count; i < sameFunctionLayersToInnerCornerSide.Count; i++)
            {
                connectionMatrix[i, sameFunctionLayersToInnerCornerSideOnColumn.Count - 1] = true;
            }

            return connectionMatrix;
        }
        
        
    }
}
