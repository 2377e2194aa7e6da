/*
 * Splits both texts into alternating runs of digits and non-digits with ReadChunk and compares
 * them pair by pair, returning at the first difference.
 */
using System;
using System.Collections.Generic;

namespace BrinoNo.Utilities.Comparers
{
    /// <summary>
    /// Natural order of the items' text: runs of digits compare by their number, so "Table 2"
    /// comes before "Table 10". Other runs compare ordinally, ignoring case when asked.
    /// </summary>
    public class AlphanumComparatorFast<T> : IComparer<T>
    {
        private readonly bool _ignoreCase;

        public AlphanumComparatorFast(bool ignoreCase)
        {
            _ignoreCase = ignoreCase;
        }

        public int Compare(T x, T y)
        {
            string s1 = x?.ToString();
            string s2 = y?.ToString();
            if (s1 == null || s2 == null)
            {
                // Null text sorts before any text, and two nulls compare equal.
                return s1 == null ? (s2 == null ? 0 : -1) : 1;
            }

            int i1 = 0, i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                string chunk1 = ReadChunk(s1, ref i1);
                string chunk2 = ReadChunk(s2, ref i2);
                int result;
                if (char.IsDigit(chunk1[0]) && char.IsDigit(chunk2[0]))
                {
                    // Dropping leading zeros lets digit runs of any length compare without
                    // parsing: the longer run is the larger number, and equal lengths compare
                    // ordinally. For example, "9" and "10" compare by length, 1 < 2, so 9 comes
                    // first.
                    string n1 = chunk1.TrimStart('0');
                    string n2 = chunk2.TrimStart('0');
                    result = n1.Length != n2.Length ? n1.Length.CompareTo(n2.Length) : string.CompareOrdinal(n1, n2);
                    if (result == 0)
                    {
                        // Equal numbers are then ordered by raw length, so "7" (length 1) comes
                        // before "007" (length 3).
                        result = chunk1.Length.CompareTo(chunk2.Length);
                    }
                }
                else
                {
                    result = string.Compare(chunk1, chunk2, _ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
                }
                if (result != 0)
                {
                    return result;
                }
            }
            // All compared runs were equal, so the text with characters left is the greater. For
            // example, "A1" comes before "A1B".
            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }

        private static string ReadChunk(string s, ref int index)
        {
            int start = index;
            // The loop guarantees that index is below the length, so s[index] is valid and every
            // chunk has at least one character.
            bool digit = char.IsDigit(s[index]);
            while (index < s.Length && char.IsDigit(s[index]) == digit)
            {
                index++;
            }
            return s.Substring(start, index - start);
        }
    }
}
