using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// The settings of one insert rule (elevation, offsets, layout...), in the order they are
    /// shown; numbers are kept in invariant text. A set may be kept by name in the application
    /// data folder.
    /// </summary>
    [Serializable]
    public class RuleParameterSet
    {
        public string SerializationName { get; set; }
        public List<RuleParameter> RuleParameters { get; set; } = new List<RuleParameter>();
        public int CaptionWidth { get; set; }
        public int ValueWidth { get; set; }

        [XmlIgnore]
        public RuleParameterSetResourceManager Resource { get; set; }

        /// <summary>
        /// The set saved under the name; null when none is saved or it cannot be read.
        /// </summary>
        public static RuleParameterSet Init(string serializationName)
        {
            var set = ApplicationData.DeserializeXml(typeof(RuleParameterSet), FileName(serializationName), true) as RuleParameterSet;
            if (set != null)
                set.SerializationName = serializationName;
            return set;
        }

        /// <summary>
        /// Saves the named parameters of the set (all of them for no names) under the name.
        /// </summary>
        public static void Serialize(string serializationName, RuleParameterSet set, string[] parameterNames)
        {
            if (set == null)
                return;
            var saved = new RuleParameterSet
            {
                SerializationName = serializationName,
                CaptionWidth = set.CaptionWidth,
                RuleParameters = set.RuleParameters.Where(p => parameterNames == null || parameterNames.Contains(p.Name)).ToList(),
            };
            ApplicationData.SerializeXml(saved, FileName(serializationName));
        }

        private static string FileName(string serializationName) => "RuleParameters_" + serializationName + ".xml";

        public RuleParameter GetRuleParameter(string name)
        {
            return RuleParameters.Find(p => p.Name == name);
        }

        public string GetValueString(string name)
        {
            return GetRuleParameter(name)?.ValueString;
        }

        public bool GetValueBoolean(string name)
        {
            return bool.TryParse(GetValueString(name), out bool value) && value;
        }

        public int GetValueInteger(string name, int defaultValue)
        {
            return int.TryParse(GetValueString(name), out int value) ? value : defaultValue;
        }

        public double GetValueDouble(string name, double defaultValue = 0)
        {
            return double.TryParse(GetValueString(name), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : defaultValue;
        }

        public RuleParameter AddRuleParameterDouble(string name, string caption, double value)
        {
            return Add(new RuleParameter { Name = name, Caption = caption, ValueString = value.ToString(CultureInfo.InvariantCulture), ValueType = typeof(double).FullName });
        }

        /// <summary>
        /// A parameter whose value is one of the keys of the table (columns Id and Name); sorted
        /// takes the choices in the order of the table's default view.
        /// </summary>
        public RuleParameter AddRuleParameterWithKeyValues(string name, string caption, string value, DataTable keyValues, bool sorted = false)
        {
            IEnumerable<DataRow> rows = sorted ? keyValues.DefaultView.Cast<DataRowView>().Select(r => r.Row) : keyValues.Rows.Cast<DataRow>();
            return Add(new RuleParameter
            {
                Name = name,
                Caption = caption,
                ValueString = value,
                KeyValues = rows.Select(r => new KeyValue(r["Id"].ToString(), r["Name"].ToString())).ToList()
            });
        }

        public void RemoveRuleParameter(string name)
        {
            RuleParameters.RemoveAll(p => p.Name == name);
        }

        public void SetHidden(string name)
        {
            RuleParameter parameter = GetRuleParameter(name);
            if (parameter != null)
            {
                parameter.Hidden = true;
            }
        }

        public void SetCaption(string name, string caption)
        {
            RuleParameter parameter = GetRuleParameter(name);
            if (parameter != null)
            {
                parameter.Caption = caption;
            }
        }

        public void SetToolTip(string name, string toolTip)
        {
            RuleParameter parameter = GetRuleParameter(name);
            if (parameter != null)
            {
                parameter.ToolTipDescription = toolTip;
            }
        }

        /// <summary>
        /// Puts the named parameters first, in the given order; the others follow as they were.
        /// </summary>
        public void SetRulesOrder(IList<string> order)
        {
            RuleParameters = RuleParameters.OrderBy(p => order.Contains(p.Name) ? order.IndexOf(p.Name) : order.Count).ToList();
        }

        /// <summary>
        /// One row a parameter (all, or those named): Name, Caption, Value and the parameter itself.
        /// </summary>
        public DataTable ToDataTable(IEnumerable<string> names)
        {
            var table = new DataTable("RuleParameters");
            table.Columns.Add("Name");
            table.Columns.Add("Caption");
            table.Columns.Add("Value");
            table.Columns.Add("RuleParameter", typeof(RuleParameter));
            foreach (RuleParameter parameter in RuleParameters.Where(p => names == null || names.Contains(p.Name)))
            {
                table.Rows.Add(parameter.Name, Resource?.GetString(parameter.Name) ?? parameter.Caption, parameter.ValueString, parameter);
            }
            return table;
        }

        /// <summary>
        /// Takes the values back from a table made by ToDataTable (all rows, or those named).
        /// </summary>
        public void Refresh(DataTable data, IEnumerable<string> names)
        {
            foreach (DataRow row in data.Rows)
            {
                if (row["RuleParameter"] is RuleParameter parameter && (names == null || names.Contains(parameter.Name)))
                {
                    parameter.ValueString = Convert.ToString(row["Value"], CultureInfo.InvariantCulture);
                }
            }
        }

        public static DataTable GetKeyValuesDataTable()
        {
            var table = new DataTable("KeyValues");
            table.Columns.Add("Id");
            table.Columns.Add("Name");
            return table;
        }

        public RuleParameterSet Clone()
        {
            return BrinoNo.Utilities.SerializationUtils.Serializer.CloneObjectByXml(this);
        }

        public override string ToString()
        {
            return string.Join("; ", RuleParameters.Where(p => !p.Hidden).Select(p => p.Name + "=" + p.ValueString));
        }

        private RuleParameter Add(RuleParameter parameter)
        {
            RemoveRuleParameter(parameter.Name);
            RuleParameters.Add(parameter);
            return parameter;
        }
    }
}
