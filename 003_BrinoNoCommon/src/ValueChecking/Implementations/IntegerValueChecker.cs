using Ac.Mui;
using BrinoNo.Common.ValueChecking.Interfaces;

namespace BrinoNo.Common.ValueChecking.Implementations
{
    /// <summary>
    /// Accepts text that reads as a whole number.
    /// </summary>
    public class IntegerValueChecker : IValueCheckForObject
    {
        public string CheckMessage { get; set; } = Localization.GetString("messageValueMustBeInteger", "Value must be a whole number.");

        public bool CheckValue(object val)
        {
            return int.TryParse(val?.ToString(), out _);
        }
    }
}
