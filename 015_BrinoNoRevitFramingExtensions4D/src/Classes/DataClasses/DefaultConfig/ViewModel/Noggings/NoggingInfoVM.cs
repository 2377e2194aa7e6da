using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// One row of noggings of a frame, numbered by its index.
    /// </summary>
    public class NoggingInfoVM : IRuleParameterExtendedProvider
    {
        private static readonly string[] RomanNumbers = { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X" };

        public string TAG { get; set; }

        public string DisplayName { get; set; }

        public string GroupName { get; set; }

        public StudType StudsType { get; set; } = StudType.NoggingStud;

        public int Index { get; set; }

        /// <summary>
        /// " I" for the first row, " II" for the second; past the tenth the row's number.
        /// </summary>
        public static string GetRomanNumberFromIndex(int index)
        {
            return " " + (index >= 0 && index < RomanNumbers.Length ? RomanNumbers[index] : (index + 1).ToString());
        }
    }
}
