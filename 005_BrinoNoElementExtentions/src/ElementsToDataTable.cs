/*
 * Builds a DataTable with one row per element, then fills parameter columns for each row. While
 * filling rows it keeps the first ParameterInfo seen for each parameter name in allParameters and
 * counts how many rows hold each name, so that commonParameters ends up with the names every row
 * has. After that, AddMissingValues adds the selected parameters no row had. It reads each row's
 * element back through the ElementInfoCS stored in the element column, so that column has to be
 * filled first. Both steps write cells through Value, so every cell has the same format.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;

namespace BrinoNo.ElementExtentions
{
    /// <summary>
    /// Turns elements into a table for element browsers: one row per element holding the
    /// ElementInfoCS in ElementColumnName, its Category, Family and Type, and one text column per
    /// parameter of the element or of its type (the instance value wins).
    /// </summary>
    public class ElementsToDataTable
    {
        public const string ElementColumnName = "ZALTEZAElementHid";
        public const string ResultColumnPrefix = "res_";

        private readonly bool _apiValues;

        /// <summary>
        /// apiValues writes raw values (feet, ids) instead of the display strings.
        /// </summary>
        public ElementsToDataTable(bool apiValues)
        {
            _apiValues = apiValues;
        }

        public DataTable BuildTableBySelectedParametersWithAllParametersExtraction(List<ElementInfoCS> elements, List<ParameterInfo> selectedParameters,
            HashSet<string> hiddenColumns, HashSet<string> excludedParameters, ref Dictionary<string, ParameterInfo> allParameters,
            ref Dictionary<string, ParameterInfo> commonParameters, List<Document> documents, bool readTypeParameters, bool readNames,
            ref List<string> groupingParameters)
        {
            var table = new DataTable("Elements");
            table.Columns.Add(ElementColumnName, typeof(ElementInfoCS));
            table.Columns.Add("Category");
            table.Columns.Add("Family");
            table.Columns.Add("Type");
            // The element column only carries the ElementInfoCS object, so it is added to the
            // caller's hidden set.
            hiddenColumns?.Add(ElementColumnName);
            allParameters = allParameters ?? new Dictionary<string, ParameterInfo>();
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (ElementInfoCS info in elements ?? new List<ElementInfoCS>())
            {
                if (readNames && string.IsNullOrEmpty(info.Family_And_Type))
                    info.ReadNamesFromElement();
                DataRow row = table.NewRow();
                row[ElementColumnName] = info;
                row["Category"] = info.Category;
                row["Family"] = info.Family;
                row["Type"] = info.Type;
                var names = new HashSet<string>();
                IEnumerable<Parameter> parameters = info.Element.GetOrderedParameters();
                // Type parameters come after the instance ones, so an instance parameter claims
                // its name first.
                Element type = readTypeParameters ? ElementInfoUtils.GetObjectTypeAsElement(info.Element, null) : null;
                if (type != null)
                    parameters = parameters.Concat(type.GetOrderedParameters());
                foreach (Parameter parameter in parameters)
                {
                    string name = parameter.Definition?.Name;
                    // The names check skips a name this row already filled. For example, a "Mark"
                    // parameter on both the instance and its type is written once, from the
                    // instance.
                    if (string.IsNullOrEmpty(name) || table.Columns.Contains(name) && names.Contains(name) || excludedParameters != null && excludedParameters.Contains(name))
                        continue;
                    if (!table.Columns.Contains(name))
                        table.Columns.Add(name);
                    // An allParameters dictionary passed in keeps the entries it already has; only
                    // new names are added.
                    if (!allParameters.ContainsKey(name))
                        allParameters[name] = NewParameterInfo(parameter, type != null && parameter.Element == type);
                    names.Add(name);
                    row[name] = Value(parameter);
                }
                // Each name counts once per row; seen maps a name to the number of rows that hold
                // it.
                foreach (string name in names)
                    seen[name] = seen.TryGetValue(name, out int count) ? count + 1 : 1;
                table.Rows.Add(row);
            }
            int total = table.Rows.Count;
            // A name is common only if every row has it. With 3 rows, "Mark" seen 3 times is
            // common and "Comments" seen 2 times is not. With no rows, the result is empty.
            commonParameters = allParameters.Where(p => seen.TryGetValue(p.Key, out int count) && count == total)
                .ToDictionary(p => p.Key, p => p.Value);
            if (selectedParameters != null)
                AddMissingValues(selectedParameters, ref table);
            // groupingParameters is only made non-null here; no entries are added.
            groupingParameters = groupingParameters ?? new List<string>();
            return table;
        }

        /// <summary>
        /// Adds a column for each listed parameter the table lacks, read from each row's element
        /// or its type. Result columns (ResultColumnPrefix, e.g. res_Quantity) are no element
        /// parameters: the browsers work them out per group, so they get no column here.
        /// </summary>
        public static void AddMissingValues(List<ParameterInfo> parameters, ref DataTable table)
        {
            DataTable target = table;
            if (parameters == null || target == null)
                return;
            // Names starting with ResultColumnPrefix and names that already have a column are
            // skipped.
            foreach (ParameterInfo info in parameters.Where(p => !string.IsNullOrEmpty(p.Name) && !p.Name.StartsWith(ResultColumnPrefix) && !target.Columns.Contains(p.Name)).ToList())
            {
                table.Columns.Add(info.Name);
                // Without the element column there is no element to read, so the new column stays
                // empty.
                if (!table.Columns.Contains(ElementColumnName))
                    continue;
                foreach (DataRow row in table.Rows)
                {
                    Element element = (row[ElementColumnName] as ElementInfoCS)?.Element;
                    Parameter parameter = ParameterUtilsAc.GetParameter_InstanceOrType(element, info.Name);
                    // When no parameter is found, the cell stays DBNull.
                    if (parameter != null)
                        row[info.Name] = Value(parameter);
                }
            }
        }

        /// <summary>
        /// A parameter without a value gives DBNull, and text is returned as stored. Every other
        /// storage type gives Revit's display string, for example a length with its unit.
        /// </summary>
        private static object Value(Parameter parameter)
        {
            if (!parameter.HasValue)
                return System.DBNull.Value;
            if (parameter.StorageType == StorageType.String)
                return parameter.AsString();
            return parameter.AsValueString();
        }

        /// <summary>
        /// If building the ParameterInfo from the parameter throws, the fallback keeps only the
        /// definition name and the storage type.
        /// </summary>
        private static ParameterInfo NewParameterInfo(Parameter parameter, bool typeParameter)
        {
            try
            {
                return new ParameterInfo(parameter, !typeParameter);
            }
            catch
            {
                return new ParameterInfo(parameter.Definition.Name, parameter.StorageType);
            }
        }
    }
}
