using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// Specifies the direction of a tree
    /// </summary>
    public class TreeWalkDirection
    {
        /// <summary>
        /// The direction for a tree
        /// </summary>
        private Direction direction;

        /// <summary>
        /// The direction of a tree
        /// </summary>
        public Direction WalkDirection
        {
            get
            {
                return direction;
            }
        }
        /// <summary>
        /// Changes the direction to supply or return
        /// </summary>
        public TreeWalkDirection(Direction direction)
        {
            this.direction = direction;
        }

        /// <summary>
        /// String representation of direction
        /// </summary>
        public string GetDirection()
        {
            // Any value other than Supply, Bidirectional included, yields the return string.
            if (direction == Direction.Supply)
                return SystemGlobalParameters.supplyDirection;
            else
                return SystemGlobalParameters.returnDirection;
        }
        /// <summary>
        /// Returns the appropriate Outgoing flow direction for a system element
        /// </summary>
        public FlowDirectionType GetFlowOut()
        {
            // Bidirectional falls to the else branch and is treated as a return walk here.
            if (direction == Direction.Supply)
                return FlowDirectionType.Out;
            else
                return FlowDirectionType.In;
        }
        /// <summary>
        /// Returns the appropriate incoming flow direction for a system element
        /// </summary>
        public FlowDirectionType GetFlowIn()
        {
            // In return walks the inward side is the connector Revit marks Out, so GetFlowIn and
            // GetFlowOut always give opposite values.
            if (direction == Direction.Supply)
                return FlowDirectionType.In;
            else
                return FlowDirectionType.Out;
        }

        public enum Direction
        {
            Supply,
            Return,
            /// <summary>
            /// No method here handles Bidirectional separately; callers get return behaviour for
            /// it.
            /// </summary>
            Bidirectional
        }
    }
}
