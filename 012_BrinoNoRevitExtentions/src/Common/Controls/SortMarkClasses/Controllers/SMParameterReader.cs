using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// Reads sort-mark parameter values of elements as data table values.
    /// </summary>
    public class SMParameterReader
    {
        private readonly List<Element> _elements;

        public SMParameterReader(List<Element> elements)
        {
            _elements = elements;
        }

        /// <summary>
        /// DBNull for calculated parameters and missing values; the mark of an enumerated value
        /// when the configuration gives one.
        /// </summary>
        public object GetParameterValueAsDBValue(Element element, SMParameter parameter, SMConfig config, List<Document> linkedDocuments, bool useLinked)
        {
            if (parameter.Type == SMParameter.ParameterType.Calculated)
                return System.DBNull.Value;
            object value = SMNumbering.ReadValue(element, parameter);
            return (object)config?.Enums?.GetMark(parameter, value) ?? value;
        }
    }
}
