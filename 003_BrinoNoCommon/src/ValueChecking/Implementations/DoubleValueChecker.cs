using Ac.Mui;
using BrinoNo.Common.ValueChecking.Interfaces;

namespace BrinoNo.Common.ValueChecking.Implementations
{
    /// <summary>
    /// Accepts text that reads as a number in the current culture.
    /// </summary>
    public class DoubleValueChecker : IValueCheckForObject
    {
        public string CheckMessage { get; set; } = Localization.GetString("messageValueMustBeNumber", "Value must be a number.");

        public bool CheckValue(object val)
        {
            return double.TryParse(val?.ToString(), out _);
        }
    }
}
