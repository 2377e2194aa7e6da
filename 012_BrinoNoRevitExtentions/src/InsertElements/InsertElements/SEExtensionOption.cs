namespace BrinoNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// Which ends of a run also get an element.
    /// </summary>
    public enum SEExtensionOption
    {
        seNoExtension,
        seExtendStartOnly,
        seExtendEndOnly,
        seExtendStartAndEnd,
        Undefined,
        None
    }
}
