namespace BrinoNo.Revit.Extentions.BIDGUI.BIDTreeBuilder.Core
{
    /// <summary>
    /// The kind of window a tool runs from.
    /// </summary>
    public enum FormDialogType
    {
        Form
    }
}
