namespace BrinoNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// Names shared by the system walkers
    /// </summary>
    public static class SystemGlobalParameters
    {
        /// <summary>
        /// Text of a walk that follows the flow from the equipment to the terminals
        /// </summary>
        public static string supplyDirection = "Supply";

        /// <summary>
        /// Text of a walk that goes against the flow, from the terminals back to the equipment
        /// </summary>
        public static string returnDirection = "Return";
    }
}
