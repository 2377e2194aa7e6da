/*
 * Turns elements into sorted, numbered and marked elements in one pass. The SortMarkElements
 * overloads lead to the Document overload. It filters the elements and loads the needed values
 * into a DataTable, with one row per element and one column per parameter ID. It then groups and
 * orders the rows with RowComparer and ValueComparer, stores each group's numbers in the number
 * column, builds each mark with BuildMark and writes it with WriteMark. ReadValue, FindParameter
 * and the DB value converters are public and shared with the reader and writer classes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls.SortMark.Controllers;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// Numbers and marks elements by a configuration. The elements that pass its filter are
    /// grouped by the group-by values, sorted within each group by the sort-by and then the
    /// number-by values, and numbered from 1 per group; elements with equal number-by values share
    /// a number. The mark built from the mark parts is written to the sort-mark parameter; values
    /// of enumerated parameters are written as their marks. The caller provides the transaction.
    /// </summary>
    public static class SMNumbering
    {
        /// <summary>
        /// For callers who only want the written elements: the not-matched and not-written lists
        /// are created here and dropped.
        /// </summary>
        public static void SortMarkElements(DocumentContainer documentContainer, List<Element> elements, SMConfig config, out List<Element> sortedElements)
        {
            var notMatched = new List<Element>();
            var notWritten = new List<Tuple<Element, RenumberSetParameterResult>>();
            sortedElements = new List<Element>();
            SortMarkElements(documentContainer, elements, config, ref sortedElements, ref notMatched, ref notWritten);
        }

        /// <summary>
        /// Takes the document from the container when one is given, otherwise from the
        /// configuration.
        /// </summary>
        public static void SortMarkElements(DocumentContainer documentContainer, List<Element> elements, SMConfig config, ref List<Element> sortedElements,
            ref List<Element> notMatchedElements, ref List<Tuple<Element, RenumberSetParameterResult>> notWrittenElements)
        {
            SortMarkElements(documentContainer?.Doc ?? config?.Document, elements, config, ref sortedElements, ref notMatchedElements, ref notWrittenElements);
        }

        public static void SortMarkElements(Document doc, List<Element> elements, SMConfig config, ref List<Element> sortedElements,
            ref List<Element> notMatchedElements, ref List<Tuple<Element, RenumberSetParameterResult>> notWrittenElements)
        {
            // Null lists are created; given lists are appended to, so results can build up across
            // several calls.
            sortedElements = sortedElements ?? new List<Element>();
            notMatchedElements = notMatchedElements ?? new List<Element>();
            notWrittenElements = notWrittenElements ?? new List<Tuple<Element, RenumberSetParameterResult>>();
            // Null input writes nothing and leaves the lists as they are.
            if (elements == null || config == null)
                return;

            var filter = FilterSortMarkElements.ConstructCompositionFilter(config.ElementsFilter, config.ExcludeVoidElements);
            // Elements the composite filter rejects go to notMatchedElements and are never
            // numbered or written.
            List<Element> matching = elements.Where(e => filter.Belongs(e)).ToList();
            notMatchedElements.AddRange(elements.Except(matching));

            DataTable table = BuildTable(matching, config);
            // The number column is named by the predefined number parameter's ID, the same name
            // BuildMark looks up for a mark part that uses it.
            string numberColumn = config.PredefinedParameters.ParameterSortMarkNumber.ID().Value;
            var comparer = new ValueComparer();
            // Rows are grouped by the joined group-by values, and groups run in natural order of
            // that key; with no group-by parameters all rows form one group with an empty key.
            foreach (var group in table.Rows.Cast<DataRow>()
                .GroupBy(r => Key(r, config.ParamsGroupBy))
                .OrderBy(g => g.Key, comparer))
            {
                // Rows are ordered by sort-by values, then number-by values, then element ID as
                // the final tie-break; DescendingSort reverses the whole order, tie-breaks
                // included.
                IEnumerable<DataRow> ordered = group.OrderBy(r => r, new RowComparer(config.ParamsSortBy.Concat(config.ParamsNumberBy).ToList(), comparer));
                List<DataRow> rows = (config.DescendingSort ? ordered.Reverse() : ordered).ToList();
                int number = 0;
                string lastKey = null;
                foreach (DataRow row in rows)
                {
                    // Only consecutive rows with the same number-by key share a number: keys 5, 5,
                    // 7 give 1, 1, 2. With no number-by parameters every row counts up, 1, 2, 3.
                    // Because sort-by values come first, equal number-by values split by a
                    // different sort-by value get separate numbers.
                    string key = Key(row, config.ParamsNumberBy);
                    if (config.ParamsNumberBy.Count == 0 || key != lastKey)
                        number++;
                    lastKey = key;
                    row[numberColumn] = number;
                }
                // True when the group ended at number 1, which also holds when several rows share
                // that number; clearing it to DBNull makes mark parts that read it drop out.
                bool onlyOne = number == 1;
                foreach (DataRow row in rows)
                {
                    if (onlyOne && config.DoNotNumberTheOnlyItemInGroup)
                        row[numberColumn] = DBNull.Value;
                    // Written elements, and those kept by KeepMarkValue, go to sortedElements in
                    // group and sort order; failures carry their reason.
                    Element element = (Element)row["Element"];
                    RenumberSetParameterResult? failure = WriteMark(element, config, BuildMark(config.Mark, row));
                    if (failure.HasValue)
                        notWrittenElements.Add(Tuple.Create(element, failure.Value));
                    else
                        sortedElements.Add(element);
                }
            }
        }

        /// <summary>
        /// Concatenates Prefix + value + Suffix in list order. A part is dropped whole, prefix and
        /// suffix too, when it has no parameter, its column is absent or DBNull, or its text is
        /// empty. Parts ('W-', number 3, '') and ('/', 'L2', '') give 'W-3/L2'; with the first part
        /// AsLetters and StartNr 1 the result is 'W-C/L2'.
        /// </summary>
        public static string BuildMark(List<SMMarkPart> mark, DataRow row)
        {
            if (mark == null || row == null)
                return string.Empty;
            string result = string.Empty;
            foreach (SMMarkPart part in mark.Where(p => p?.Parameter != null))
            {
                string column = part.Parameter.ID().Value;
                if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
                    continue;
                // Letters come from the integer value, so a value like 2.5 becomes 0 and, with
                // start 1, gives no letters and the part is skipped.
                string value = part.AsLetters ? NumberToLetter(DBValueToInteger(row[column]), part.StartNr) : DBValueToString(row[column]);
                if (string.IsNullOrEmpty(value))
                    continue;
                result += part.Prefix + value + part.Suffix;
            }
            return result;
        }

        public static string DBValueToString(object value)
        {
            if (value == null || value == DBNull.Value)
                return null;
            // Doubles use the invariant culture so 2.5 reads the same on every system.
            return value is double d ? d.ToString(CultureInfo.InvariantCulture) : value.ToString();
        }

        public static int DBValueToInteger(object value)
        {
            if (value == null || value == DBNull.Value)
                return 0;
            // Goes through the text form: int 4 and string '4' give 4, double 3.0 gives 3, and
            // '3.5' or 'A' give 0.
            return int.TryParse(DBValueToString(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : 0;
        }

        /// <summary>
        /// 1 is the start letter, so with start 1 the numbers 1, 26, 27 give A, Z, AA.
        /// </summary>
        public static string NumberToLetter(int number, int startNr)
        {
            // A startNr below 1 counts as 1; start 3 makes number 1 give C. Number 0 with start 1
            // gives n = 0 and an empty string.
            int n = number + Math.Max(startNr, 1) - 1;
            string letters = string.Empty;
            while (n > 0)
            {
                // Base 26 with no zero digit: for n = 27, (27-1)%26 = 0 gives A, then n = 26/26 =
                // 1 gives another A, so AA.
                letters = (char)('A' + (n - 1) % 26) + letters;
                n = (n - 1) / 26;
            }
            return letters;
        }

        public static object ReadValue(Element element, SMParameter parameter)
        {
            // Type parameters are read from the element's type; an unresolved type makes
            // FindParameter return null, so the value is DBNull.
            Element source = parameter.IsTypeSource ? element.Document?.GetElement(element.GetTypeId()) : element;
            Parameter found = FindParameter(source, parameter);
            // Missing and valueless parameters both become DBNull, which sorts first and is
            // skipped in marks.
            if (found == null || !found.HasValue)
                return DBNull.Value;
            switch (found.StorageType)
            {
                case StorageType.Double:
                    // Doubles are returned in Revit's internal units, not as displayed.
                    return found.AsDouble();
                case StorageType.Integer:
                    return found.AsInteger();
                case StorageType.ElementId:
                    // Element IDs are read as their display text, so they sort and mark by name.
                    return found.AsValueString();
                default:
                    return (object)found.AsString() ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Built-ins are taken by the stored BuiltInParameter or by parsing InternalName as its
        /// enum name. Everything else, including built-ins that resolve neither way, is looked up
        /// by display name and then by internal name.
        /// </summary>
        internal static Parameter FindParameter(Element source, SMParameter parameter)
        {
            if (source == null)
                return null;
            if (parameter.Type == SMParameter.ParameterType.Built && parameter.BiP != BuiltInParameter.INVALID)
                return source.get_Parameter(parameter.BiP);
            if (parameter.Type == SMParameter.ParameterType.Built && Enum.TryParse(parameter.InternalName, out BuiltInParameter bip))
                return source.get_Parameter(bip);
            return source.LookupParameter(parameter.DisplayName) ?? source.LookupParameter(parameter.InternalName);
        }

        private static DataTable BuildTable(List<Element> elements, SMConfig config)
        {
            var table = new DataTable("SortMark");
            table.Columns.Add("Element", typeof(object));
            // SMParameters drops repeats by FullGuid, so a parameter used for grouping and in the
            // mark gets one column. Calculated parameters have no element value and are left out;
            // the number column is added separately below.
            var parameters = new SMParameters(config.ParamsGroupBy.Concat(config.ParamsNumberBy).Concat(config.ParamsSubNumberBy).Concat(config.ParamsSortBy)
                .Concat(config.Mark.Select(m => m.Parameter)).Where(p => p != null && p.Type != SMParameter.ParameterType.Calculated));
            foreach (SMParameter parameter in parameters)
                table.Columns.Add(parameter.ID().Value, typeof(object));
            table.Columns.Add(config.PredefinedParameters.ParameterSortMarkNumber.ID().Value, typeof(object));
            foreach (Element element in elements)
            {
                DataRow row = table.NewRow();
                row["Element"] = element;
                foreach (SMParameter parameter in parameters)
                {
                    object value = ReadValue(element, parameter);
                    // When the enums give a mark for the value, the mark is stored instead, so
                    // grouping, sorting and mark text all use it.
                    row[parameter.ID().Value] = (object)config.Enums?.GetMark(parameter, value) ?? value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Null means success, including when KeepMarkValue leaves an existing non-empty value
        /// untouched; otherwise the failure reason.
        /// </summary>
        private static RenumberSetParameterResult? WriteMark(Element element, SMConfig config, string mark)
        {
            Parameter target = FindParameter(element, config.PredefinedParameters.ParameterSortMark);
            if (target == null)
                return RenumberSetParameterResult.ParameterSetProblem;
            if (target.IsReadOnly)
                return RenumberSetParameterResult.NoAccess;
            if (config.KeepMarkValue && !string.IsNullOrEmpty(target.AsString()))
                return null;
            try
            {
                // Both a false return from Set and an exception count as Fail.
                return target.Set(mark) ? (RenumberSetParameterResult?)null : RenumberSetParameterResult.Fail;
            }
            catch (Exception)
            {
                return RenumberSetParameterResult.Fail;
            }
        }

        /// <summary>
        /// Joins the values with the U+001F separator so ('A','BC') and ('AB','C') make different
        /// keys; missing columns and DBNull count as empty text.
        /// </summary>
        private static string Key(DataRow row, SMParameters parameters) =>
            string.Join("\u001f", parameters.Select(p => row.Table.Columns.Contains(p.ID().Value) ? DBValueToString(row[p.ID().Value]) ?? "" : ""));

        /// <summary>
        /// Compares rows parameter by parameter in list order, using each parameter's Toleration
        /// for doubles and skipping parameters without a column.
        /// </summary>
        private class RowComparer : IComparer<DataRow>
        {
            private readonly List<SMParameter> _parameters;
            private readonly ValueComparer _values;

            public RowComparer(List<SMParameter> parameters, ValueComparer values)
            {
                _parameters = parameters;
                _values = values;
            }

            public int Compare(DataRow x, DataRow y)
            {
                foreach (SMParameter parameter in _parameters)
                {
                    string column = parameter.ID().Value;
                    if (!x.Table.Columns.Contains(column))
                        continue;
                    int result = _values.Compare(x[column], y[column], parameter.Toleration);
                    if (result != 0)
                        return result;
                }
                // Rows that are otherwise equal fall back to element ID, so the order does not
                // depend on input order.
                return ((Element)x["Element"]).Id.IntegerValue.CompareTo(((Element)y["Element"]).Id.IntegerValue);
            }
        }

        private class ValueComparer : IComparer<string>
        {
            /// <summary>
            /// Used to order group keys, with zero tolerance.
            /// </summary>
            public int Compare(string x, string y) => Compare((object)x, y, 0);

            public int Compare(object x, object y, double toleration)
            {
                // Null and DBNull equal each other and sort before any value.
                bool xNull = x == null || x == DBNull.Value, yNull = y == null || y == DBNull.Value;
                if (xNull || yNull)
                    return xNull == yNull ? 0 : xNull ? -1 : 1;
                if (x is double dx && y is double dy)
                    return Math.Abs(dx - dy) <= toleration ? 0 : dx.CompareTo(dy);
                if (x is int ix && y is int iy)
                    return ix.CompareTo(iy);
                return Natural(DBValueToString(x), DBValueToString(y));
            }

            /// <summary>
            /// Digit runs compare by numeric value, other characters one by one ignoring case, so
            /// 'A9' sorts before 'A10' and 'b' equals 'B'.
            /// </summary>
            private static int Natural(string x, string y)
            {
                int i = 0, j = 0;
                while (i < x.Length && j < y.Length)
                {
                    if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                    {
                        int si = i, sj = j;
                        while (i < x.Length && char.IsDigit(x[i])) i++;
                        while (j < y.Length && char.IsDigit(y[j])) j++;
                        int result = decimal.Parse(x.Substring(si, i - si)).CompareTo(decimal.Parse(y.Substring(sj, j - sj)));
                        if (result != 0)
                            return result;
                    }
                    else
                    {
                        int result = string.Compare(x[i].ToString(), y[j].ToString(), StringComparison.OrdinalIgnoreCase);
                        if (result != 0)
                            return result;
                        i++;
                        j++;
                    }
                }
                // When one string runs out first, the shorter sorts first: 'A1' before 'A1B'.
                return (x.Length - i).CompareTo(y.Length - j);
            }
        }
    }
}
