/*
 * Gives strings a way to find their trailing run of digits, and StringEndNumber pads an
 * incremented copy of that run back towards its width with up to two zeros. Grid rows also get a
 * way to reach the DataRow they are bound to.
 */
using System.Data;
using System.Windows.Forms;

namespace BrinoNo.Revit.SmartSheets.Classes
{
    public class StringEndNumber
    {
        public int Index { get; set; }
        public string Number { get; set; }
        public int OriginalNumberLength { get; set; }

        /// <summary>
        /// Pads by at most two zeros. With OriginalNumberLength 3, number 5 gives "00" and 42 gives
        /// "0". With length 4 and number 5 it still gives only "00".
        /// </summary>
        public string GetStringToPad(int number)
        {
            var numberSent = number.ToString();
            if (OriginalNumberLength - numberSent.Length == 1)
                return "0";
            else if (OriginalNumberLength - numberSent.Length > 1)
                return "00";
            else
                return "";
        }
    }

    internal static class Extensions
    {
        /// <summary>
        /// Scans back from the last character while char.IsNumber holds, so Index is where the
        /// digits start. "A-09" gives Index 2 and Number "09". "Sheet" gives Number "" and Index 5.
        /// An empty string gives Index 0.
        /// </summary>
        public static StringEndNumber EndNumber(this string s)
        {
            var endNumber = "";
            var i = s.Length - 1;

            for (; i >= 0; i--)
            {
                if (char.IsNumber(s, i))
                    endNumber = s[i] + endNumber;
                else
                    break;
            }

            return
                new StringEndNumber()
                { Index = i + 1, Number = endNumber, OriginalNumberLength = endNumber.Length };
        }

        /// <summary>
        /// Handles both direct DataRow binding and DataRowView binding. Any other bound item, or
        /// none, gives null.
        /// </summary>
        public static DataRow GetBoundRow(this DataGridViewRow row)
        {
            if (row.DataBoundItem is DataRow)
                return (DataRow)row.DataBoundItem;
            else if (row.DataBoundItem is DataRowView datarow)
                return datarow?.Row;
            else
                return null;
        }
    }
}
