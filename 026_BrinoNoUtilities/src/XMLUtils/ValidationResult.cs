/*
 * Two-state outcome of an XML validation: success or failure.
 */
namespace BrinoNo.Utilities.XMLUtils
{
    public enum ValidationResult
    {
        Success,
        Failed
    };
}
