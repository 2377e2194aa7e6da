namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// What a sort-mark configuration file is for; each kind lives in its own sub folder.
    /// </summary>
    public enum SmConfigType
    {
        Marking,
        ForType,
        QrCode,
        Barcode,
        References
    }
}
