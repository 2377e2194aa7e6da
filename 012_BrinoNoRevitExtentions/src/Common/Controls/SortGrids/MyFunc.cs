/*
 * Converts grid marks to numbers and back as a base-N count that has no zero digit, where N is the
 * alphabet's NumberOfLetters. The four public methods only pick the upper or lower first letter
 * from AlphabetInfo and pass it to the two private helpers, so both cases share one conversion.
 */
using System;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Converts between grid letter marks and their numbers the way columns are lettered: with
    /// a 26 letter alphabet A is 1, Z is 26, AA is 27 and AZ is 52.
    /// </summary>
    public static class MyFunc
    {
        public static int LetterToNumber(string letters, AlphabetInfo alphabetInfo)
        {
            return LettersToNumber(letters, alphabetInfo.LettersStartingIndexUpper, alphabetInfo);
        }

        public static int LetterToNumberLower(string letters, AlphabetInfo alphabetInfo)
        {
            return LettersToNumber(letters, alphabetInfo.LettersStartingIndexLower, alphabetInfo);
        }

        public static string NumberToLetter(int number, AlphabetInfo alphabetInfo)
        {
            return NumberToLetters(number, alphabetInfo.LettersStartingIndexUpper, alphabetInfo.NumberOfLetters);
        }

        public static string NumberToLetterLower(int number, AlphabetInfo alphabetInfo)
        {
            return NumberToLetters(number, alphabetInfo.LettersStartingIndexLower, alphabetInfo.NumberOfLetters);
        }

        /// <summary>
        /// Reads the letters left to right, each one a digit from 1 to NumberOfLetters: with 26
        /// letters "AB" gives 0*26+1 = 1, then 1*26+2 = 28.
        /// </summary>
        private static int LettersToNumber(string letters, int firstLetter, AlphabetInfo alphabetInfo)
        {
            if (string.IsNullOrEmpty(letters))
                throw new FormatException("No letters to convert.");
            int number = 0;
            foreach (char letter in letters)
            {
                int digit = letter - firstLetter + 1;
                // A character outside the range, including a letter of the other case, stops the
                // conversion with a FormatException instead of being skipped.
                if (digit < 1 || digit > alphabetInfo.NumberOfLetters)
                    throw new FormatException("'" + letter + "' is not a letter of the alphabet " + alphabetInfo.LettersStartingIndexUpper + ".");
                number = number * alphabetInfo.NumberOfLetters + digit;
            }
            return number;
        }

        /// <summary>
        /// Works from the last letter back: with 26 letters, 28 gives (28-1) % 26 = 1, the second
        /// letter B, then (28-1) / 26 = 1 gives A, so the result is "AB". Subtracting one first is
        /// what makes 26 a single Z.
        /// </summary>
        private static string NumberToLetters(int number, int firstLetter, int numberOfLetters)
        {
            // Zero and negative numbers come out as the first letter.
            if (number < 1)
                number = 1;
            string letters = "";
            while (number > 0)
            {
                int digit = (number - 1) % numberOfLetters;
                letters = (char)(firstLetter + digit) + letters;
                number = (number - 1) / numberOfLetters;
            }
            return letters;
        }
    }
}
