/*
 * Two-state outcome of an XML read: success or failure.
 */
namespace BrinoNo.Utilities.XMLUtils

{
    public enum ReadResult
    {
        Success,
        Failed
    };
}
