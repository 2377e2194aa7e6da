/*
 * Hands out running numbers per group: each row gets the next number for the value in its group
 * column. The counters live in LastNumbers, which the caller reads back to persist them.
 */
using System.Data;
using BrinoNo.Utilities.SerializationUtils;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services.SMNumbers
{
    public class SMNumberProvider : ISMNumberProvider
    {
        DocumentContainer _docH;
        string _groupByColumn;
        public string ResultColumn { get; set; }

        public SerializableDictionary<string, int> LastNumbers { get; set; } = new SerializableDictionary<string, int> ();

        public SMNumberProvider(DocumentContainer docH, SerializableDictionary<string, int> lastNumbers, string groupByColumn, string resultColumn)
        {
            _docH = docH;
            LastNumbers = lastNumbers;
            _groupByColumn = groupByColumn;
            ResultColumn = resultColumn;
        }

        public DataRow Provide(DataRow row)
        {
            // A null group value is counted under the empty-string key.
            var v = SMNumbering.DBValueToString(row[_groupByColumn]) ?? "";
            // The first row of group W1---NULL gets 1 and the next row of that group gets 2, while
            // any other group starts again at 1.
            if (!LastNumbers.ContainsKey(v))
            {
                LastNumbers[v] = 1;
            }
            else
            {
                LastNumbers[v] += 1;
            }
            row[ResultColumn] = LastNumbers[v];
            return row;
        }
    }
}
