using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrinoNo.ElementExtentions.StorageClasses;

namespace BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// One setting of an insert rule: its value kept as text with the name of its type, and the
    /// choices it may take when it has key values.
    /// </summary>
    [Serializable]
    public class RuleParameter
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string ValueString { get; set; }
        public string ValueType { get; set; } = typeof(string).FullName;
        public string ObjectDisplayName { get; set; }
        public string ToolTipDescription { get; set; }
        public bool Hidden { get; set; }
        public bool ManualyAdded { get; set; }
        public List<KeyValue> KeyValues { get; set; }

        [XmlIgnore]
        public Type DataType { get; private set; }

        public void SetDataType()
        {
            DataType = Type.GetType(ValueType) ?? typeof(string);
        }

        public void SetDataType(Type type)
        {
            ValueType = type.FullName;
            DataType = type;
        }

        /// <summary>
        /// Replaces the cell with a drop-down that shows the choices and holds their keys.
        /// </summary>
        public void SetDataSource(ref DataGridViewCell cell)
        {
            var comboBoxCell = new DataGridViewComboBoxCell { DataSource = KeyValues, ValueMember = "Key", DisplayMember = "Value" };
            comboBoxCell.Value = ValueString;
            cell = comboBoxCell;
        }
    }
}
