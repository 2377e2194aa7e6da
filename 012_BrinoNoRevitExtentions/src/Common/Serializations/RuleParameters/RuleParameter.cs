using System;
using System.Xml.Serialization;

namespace BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// One setting of a rule: its name, the caption and tooltip the user sees, and its value as
    /// text of the given data type.
    /// </summary>
    public class RuleParameter
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string ToolTipDescription { get; set; }

        public string ValueString { get; set; }

        public string DataType { get; set; } = typeof(string).FullName;

        public void SetDataType(Type type)
        {
            DataType = type.FullName;
        }

        [XmlIgnore]
        public Type Type => System.Type.GetType(DataType) ?? typeof(string);
    }
}
