using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    public static class SMParameterWriter
    {
        /// <summary>
        /// Sets the element's parameter from a data table value; false when the parameter is
        /// missing, read-only or the value does not fit it.
        /// </summary>
        public static bool SetParameterValueFromDBValue(Element element, SMParameter parameter, object value)
        {
            Parameter target = SMNumbering.FindParameter(element, parameter);
            if (target == null || target.IsReadOnly)
                return false;
            switch (target.StorageType)
            {
                case StorageType.String:
                    return target.Set(SMNumbering.DBValueToString(value) ?? string.Empty);
                case StorageType.Integer:
                    return target.Set(SMNumbering.DBValueToInteger(value));
                case StorageType.Double:
                    return value is double d && target.Set(d);
                default:
                    return false;
            }
        }
    }
}
