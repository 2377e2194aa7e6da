using System;
using System.Xml.Serialization;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// One value of an enumerated parameter (its stored integer and its name) and the mark that
    /// stands for it.
    /// </summary>
    [Serializable]
    public class SMEnumValue
    {
        public SMEnumValue()
        {
        }

        public SMEnumValue(int value, string name, string mark)
        {
            Value = value;
            Name = name;
            Mark = mark;
        }

        [XmlAttribute]
        public int Value { get; set; }

        [XmlAttribute]
        public string Name { get; set; } = string.Empty;

        [XmlAttribute]
        public string Mark { get; set; } = string.Empty;
    }
}
