/*
 * Holds one cell of a join table: a layer from each wall, plus the connection state recorded on
 * each side.
 */
using BrinoNo.CompoundStructureExtensions.Classes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class JoinTableCell
    {
        public CompoundStructureLayerInfo RowLayer;
        public CompoundStructureLayerInfo ColumnLayer;
        public LayerConnectionState RowConnection;
        public LayerConnectionState ColumnConnection;
        
        public JoinTableCell(CompoundStructureLayerInfo rowLayer, CompoundStructureLayerInfo columnLayer)
        {
            RowLayer = rowLayer;
            ColumnLayer = columnLayer;
        }

        /// <summary>
        /// True only when neither side is marked Connects or AlreadyOccupied. Any other combination
        /// of states counts as free.
        /// </summary>
        public bool IsNotConnectedOrOccupied()
        {
           return ColumnConnection != LayerConnectionState.Connects && ColumnConnection != LayerConnectionState.AlreadyOccupied &&
                  RowConnection != LayerConnectionState.Connects && RowConnection != LayerConnectionState.AlreadyOccupied;
        }
    }
}
