namespace BrinoNo.Global
{
    /// <summary>
    /// How a tool dialog ended. The numbers are fixed: callers also cast plain integers to them.
    /// </summary>
    public enum FormExitCodes
    {
        None = 0,
        OK = 1,
        EC_NORMAL = 2,
        Refresh = 3,
        ReloadForm = 4,
        GoSelect = 42,
        FormResultOkWorkComplete = 44,
        FormResultNoWorkComplete = 45
    }
}
