using System.Collections.Generic;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// The fields a browser may group by; the chosen grouping is kept in the application data
    /// file named SerializationName.
    /// </summary>
    public class ElementFilter
    {
        public List<Field> Fields = new List<Field>();
        public string SerializationName;

        /// <summary>
        /// Null when nothing was saved yet or the file cannot be read.
        /// </summary>
        public ElementFilterSelected DeserializeSelected()
        {
            try
            {
                return ApplicationData.DeserializeXml(typeof(ElementFilterSelected), SerializationName) as ElementFilterSelected;
            }
            catch
            {
                return null;
            }
        }

        public void SerializeSelected(ElementFilterSelected selected)
        {
            ApplicationData.SerializeXml(selected, SerializationName);
        }
    }
}
