using System;

namespace BrinoNo.Utilities.EnumUtils
{
    public static class EnumerationExtensions
    {
        /// <summary>
        /// Whether the value (an enum member or a number) names a member of the enum type. Unlike
        /// Enum.IsDefined it does not throw for a value of another type; it answers false.
        /// </summary>
        public static bool IsEnumDefined(Type enumType, object value)
        {
            if (enumType == null || !enumType.IsEnum || value == null) return false;
            try {
                object number = Convert.ChangeType(value, Enum.GetUnderlyingType(enumType));
                return Enum.IsDefined(enumType, number);
            }
            catch { return false; }
        }
    }
}
