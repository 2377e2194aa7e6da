using System;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.Extentions.VB
{
    /// <summary>
    /// Gives an inserted element the parameter values of the element it was inserted for: those of
    /// its own project and shared parameters, and the values of the elements table's parameter
    /// columns in that element's row.
    /// </summary>
    public class ParameterChanger
    {
        private readonly DataTable _relatedElements;
        private readonly bool _useTableValues;

        public ParameterChanger(DataTable relatedElements, bool flag)
        {
            _relatedElements = relatedElements;
            _useTableValues = flag;
        }

        /// <summary>
        /// flag copies the related element's own parameters; the table's values are written after
        /// them.
        /// </summary>
        public void Change(Element relatedElement, Element insertedElement, bool flag = true)
        {
            if (relatedElement == null || insertedElement == null)
            {
                return;
            }
            if (flag)
            {
                foreach (Parameter parameter in relatedElement.Parameters)
                {
                    if (parameter.HasValue && !(parameter.Definition is InternalDefinition definition && definition.BuiltInParameter != BuiltInParameter.INVALID))
                    {
                        Set(insertedElement.LookupParameter(parameter.Definition.Name), ParameterUtilsAc.GetParameterValue(parameter));
                    }
                }
            }
            DataRow row = _useTableValues ? _relatedElements?.Rows.Cast<DataRow>().FirstOrDefault(r => Equals(r["ElementObject"], relatedElement)) : null;
            if (row == null)
            {
                return;
            }
            foreach (DataColumn column in _relatedElements.Columns)
            {
                if (column.ColumnName != "Id" && column.ColumnName != "ElementObject" && !(row[column] is DBNull))
                {
                    Set(insertedElement.LookupParameter(column.ColumnName), row[column]);
                }
            }
        }

        private static void Set(Parameter parameter, object value)
        {
            if (parameter != null && !parameter.IsReadOnly && value != null)
            {
                ParameterUtilsAc.SetParameterValue(parameter, value);
            }
        }
    }
}
