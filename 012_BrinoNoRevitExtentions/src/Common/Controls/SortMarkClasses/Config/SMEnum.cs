using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The marks of an enumerated built-in parameter: the value of the parameter is written into
    /// the sort mark as the mark of its value.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(SMEnumWallFunction))]
    public class SMEnum
    {
        public SMEnum()
        {
        }

        public SMEnum(string parameterName)
        {
            ParameterName = parameterName;
        }

        [XmlAttribute]
        public string ParameterName { get; set; } = string.Empty;

        public List<SMEnumValue> Values { get; set; } = new List<SMEnumValue>();

        /// <summary>
        /// The mark of the value (a stored integer, or its name); null when the value has no mark,
        /// so the value itself is used.
        /// </summary>
        public string GetMark(object value)
        {
            if (value == null || value == DBNull.Value)
                return null;
            string text = value.ToString();
            SMEnumValue found = int.TryParse(text, out int number)
                ? Values.FirstOrDefault(x => x.Value == number)
                : Values.FirstOrDefault(x => x.Name == text);
            return string.IsNullOrEmpty(found?.Mark) ? null : found.Mark;
        }

        public void AddIfNotContains(int value, string name, string mark)
        {
            if (!Values.Any(x => x.Value == value))
                Values.Add(new SMEnumValue(value, name, mark));
        }
    }
}
