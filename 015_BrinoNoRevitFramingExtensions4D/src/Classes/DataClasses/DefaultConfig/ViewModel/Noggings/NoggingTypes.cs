namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Which members a bridging or brace cuts, or is cut by.
    /// </summary>
    public enum BridgingCutType
    {
        None,
        BridgingElementCutsOtherElements
    }

}
