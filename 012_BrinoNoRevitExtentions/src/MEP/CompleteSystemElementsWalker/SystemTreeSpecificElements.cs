using System.Collections.Generic;

namespace BrinoNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// Holds collected elements for a system for multiple purposes
    /// </summary>
    public class SystemTreeSpecificElements
    {
        /// <summary>
        /// Holds element id of the terminal elements of the system
        /// </summary>
        public HashSet<int> sprinklerLeaves = new HashSet<int>();
        /// <summary>
        /// Holds element id of the range fittings which 
        /// connect branch pipes to the main.
        /// </summary>
        public HashSet<int> rangePipesFittings = new HashSet<int>();
        /// <summary>
        /// Holds element id of the range pipes connecting the
        /// range fittings and the branches
        /// </summary>
        public HashSet<int> rangePipes = new HashSet<int>();
    }
}
