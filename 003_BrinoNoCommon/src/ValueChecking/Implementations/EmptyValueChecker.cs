using BrinoNo.Common.ValueChecking.Interfaces;

namespace BrinoNo.Common.ValueChecking.Implementations
{
    /// <summary>
    /// Accepts any value, for text criteria.
    /// </summary>
    public class EmptyValueChecker : IValueCheckForObject
    {
        public string CheckMessage { get; set; } = string.Empty;

        public bool CheckValue(object val)
        {
            return true;
        }
    }
}
