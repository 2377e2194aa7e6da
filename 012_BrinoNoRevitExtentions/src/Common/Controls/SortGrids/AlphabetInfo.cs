/*
 * Describes an alphabet as inclusive character-code ranges for upper and lower case, plus a letter
 * count, defaulting to Latin A–Z and a–z with 26 letters ('z' − 'a' + 1).
 * GetAlphabetInfoFromCharacter switches to the Cyrillic ranges when a string's first character
 * lies in one of them. The validity checks then test single characters against those bounds.
 */
namespace BrinoNo.Revit.Extentions.Common.Controls.SortGrids
{
    public class AlphabetInfo
    {
        // Default "standard" latin alphabet
        private int _lettersStartingIndexLower = (int)'a';
        private int _lettersEndingIndexLower = (int)'z';
        private int _lettersStartingIndexUpper = (int)'A';
        private int _lettersEndingIndexUpper = (int)'Z';

        // Total number of letters
        private int _numberOfLetters = 26;
        private string _name = "en-ANSI";

        public AlphabetInfo()
        {

        }

        /// <summary>
        /// Looks only at characters[0]; null or whitespace input keeps the Latin defaults. The two
        /// ranges don't overlap, and both branches set the same values. For example, "Дом" starts
        /// with 'Д', which lies in А–Я, giving U+0410–U+042F, which is 32 codes. 'Ё' and 'ё' fall
        /// outside these ranges, so they keep the Latin defaults.
        /// </summary>
        public static AlphabetInfo GetAlphabetInfoFromCharacter(string characters)
        {
            AlphabetInfo alphabetInfo = new AlphabetInfo();

            try
            {
                if (!string.IsNullOrWhiteSpace(characters))
                {
                    if (characters[0] >= (int)'А' && characters[0] <= (int)'Я')
                    {
                        alphabetInfo.LettersStartingIndexUpper = (int)'А';
                        alphabetInfo.LettersEndingIndexUpper = (int)'Я';
                        alphabetInfo.LettersStartingIndexLower = (int)'а';
                        alphabetInfo.LettersEndingIndexLower = (int)'я';
                        alphabetInfo.NumberOfLetters = 32;
                        alphabetInfo._name = "ru-Kirilica";

                    }
                    if (characters[0] >= (int)'а' && characters[0] <= (int)'я')
                    {
                        alphabetInfo.LettersStartingIndexLower = (int)'а';
                        alphabetInfo.LettersEndingIndexLower = (int)'я';
                        alphabetInfo.LettersStartingIndexUpper = (int)'А';
                        alphabetInfo.LettersEndingIndexUpper = (int)'Я';
                        alphabetInfo.NumberOfLetters = 32;
                        alphabetInfo._name = "ru-Kirilica";
                    }
                }
              
            }
            catch { }

            return alphabetInfo;
        }

        /// <summary>
        /// Bounds are inclusive. With the defaults, 'M' (77) lies within 65..90 and is valid, while
        /// 'a' (97) is not.
        /// </summary>
        public bool IsValidUpperLetter(char character)
        {
            if (character < LettersStartingIndexUpper || character > LettersEndingIndexUpper)
            {
                return false;
            }
            else
                return true;
        }
        public bool IsValidLowerLetter(char character)
        {
            if (character < LettersStartingIndexLower || character > LettersEndingIndexLower)
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// The setters accept any values without checks; if a start exceeds its end, every
        /// character fails that case's check.
        /// </summary>
        public int LettersStartingIndexLower
        {
            get { return _lettersStartingIndexLower; }
            set { _lettersStartingIndexLower = value; }
        }
        public int LettersEndingIndexLower
        {
            get { return _lettersEndingIndexLower; }
            set { _lettersEndingIndexLower = value; }
        }
        public int LettersStartingIndexUpper
        {
            get { return _lettersStartingIndexUpper; }
            set { _lettersStartingIndexUpper = value; }
        }
        public int LettersEndingIndexUpper
        {
            get { return _lettersEndingIndexUpper; }
            set { _lettersEndingIndexUpper = value; }
        }
        /// <summary>
        /// Stored separately from the bounds, never recomputed from them, and not read by the
        /// validity checks.
        /// </summary>
        public int NumberOfLetters
        {
            get { return _numberOfLetters; }
            set { _numberOfLetters = value; }
        }

    }
}
