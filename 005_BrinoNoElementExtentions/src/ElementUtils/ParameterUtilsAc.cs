/*
 * Helpers to find a parameter on an element, by built-in id or by name, optionally falling back to
 * the element's type. They also read its value boxed by storage type, format it, coerce it to a
 * double, resolve element-id values, copy values between elements and write converted values. The
 * lookup methods turn a null input or a Revit exception into a null result, so every reader and
 * writer only has to test for a missing parameter. Writes change the model and so need an open
 * transaction. SetParameterValue passes that failure on to the caller but reports every other
 * failure as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// Null-safe reading and writing of element parameters. Values are handed out by storage type:
    /// string, double, int (bool for Yes/No parameters) or ElementId; null when there is no parameter.
    /// </summary>
    public static class ParameterUtilsAc
    {
        public static Parameter GetParameter(Element element, BuiltInParameter builtInParameter)
        {
            // INVALID is rejected before Revit is asked, and any exception from the lookup is
            // turned into null, so callers never need a try block of their own.
            if (element == null || builtInParameter == BuiltInParameter.INVALID) return null;
            try { return element.get_Parameter(builtInParameter); } catch { return null; }
        }

        public static Parameter GetParameter(Element element, string parameterName)
        {
            if (element == null || string.IsNullOrEmpty(parameterName)) return null;
            try { return element.LookupParameter(parameterName); } catch { return null; }
        }

        public static FamilyParameter GetParameter(FamilyManager familyManager, string parameterName)
        {
            if (familyManager == null || string.IsNullOrEmpty(parameterName)) return null;
            try { return familyManager.get_Parameter(parameterName); } catch { return null; }
        }

        /// <summary>
        /// Only the instance is searched, so a parameter that exists on the element's type alone
        /// gives false here.
        /// </summary>
        public static bool HasParameter(this Element element, string parameterName) => GetParameter(element, parameterName) != null;

        public static Parameter GetParameter_InstanceOrType(this Element element, string parameterName)
        {
            Parameter parameter = GetParameter(element, parameterName);
            // Falls back to the type element; a type that cannot be found is passed as null, which
            // GetParameter answers with null.
            if (parameter == null) parameter = GetParameter(ElementInfoUtils.GetObjectTypeAsElement(element, null), parameterName);
            return parameter;
        }

        /// <summary>
        /// isInstanceParameter tells whether the parameter was found on the element itself.
        /// </summary>
        public static Parameter GetParameter_InstanceOrType(Element element, string parameterName, ref bool isInstanceParameter)
        {
            Parameter parameter = GetParameter(element, parameterName);
            // False both when the parameter came from the type and when it was found nowhere, so
            // check the returned value before reading the flag.
            isInstanceParameter = parameter != null;
            return parameter ?? GetParameter(ElementInfoUtils.GetObjectTypeAsElement(element, null), parameterName);
        }

        /// <summary>
        /// The element's parameters of the given data type.
        /// </summary>
        public static List<Parameter> GetElementParameters(Element element, ForgeTypeId specTypeId)
        {
            // A null element yields an empty list through ParametersSet, and a parameter without a
            // definition never matches because the comparison is against null.
            return ParametersSet(element).Cast<Parameter>().Where(p => p.Definition?.GetDataType() == specTypeId).ToList();
        }

        public static Parameter GetParameter_InstanceOrType(Element element, BuiltInParameter builtInParameter)
        {
            Parameter parameter = GetParameter(element, builtInParameter);
            if (parameter == null) parameter = GetParameter(ElementInfoUtils.GetObjectTypeAsElement(element, null), builtInParameter);
            return parameter;
        }

        public static ParameterSet ParametersSet(Element element)
        {
            // An empty set rather than null, so callers can iterate the result without a check.
            if (element == null) return new ParameterSet();
            return element.Parameters;
        }

        public static ForgeTypeId GetParameterGroupForgeId(this Definition definition)
        {
            // An empty ForgeTypeId rather than null, so the result can be compared without a null
            // check.
            if (definition == null) return new ForgeTypeId();
            return definition.GetGroupTypeId();
        }

        public static bool IsParameterHidden(Definition definition)
        {
            // Visible is inverted for both definition kinds; any other definition kind counts as
            // shown.
            if (definition is InternalDefinition internalDefinition) return !internalDefinition.Visible;
            if (definition is ExternalDefinition externalDefinition) return !externalDefinition.Visible;
            return false;
        }

        public static bool IsYesNoParameter(Parameter parameter)
        {
            try {
                // Yes/No values are stored as integers, so both the storage type and the data type
                // must match; a failure while reading the definition counts as not Yes/No.
                return parameter != null && parameter.StorageType == StorageType.Integer
                    && parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo;
            } catch { return false; }
        }

        public static object GetParameterValue(Parameter parameter)
        {
            if (parameter == null) return null;
            switch (parameter.StorageType) {
                case StorageType.String: return parameter.AsString();
                case StorageType.Double: return parameter.AsDouble();
                case StorageType.Integer:
                    // A Yes/No parameter holding 1 comes back as true, while an ordinary integer
                    // parameter holding 1 comes back as the int 1.
                    if (IsYesNoParameter(parameter)) return parameter.AsInteger() != 0;
                    return parameter.AsInteger();
                case StorageType.ElementId: return parameter.AsElementId();
                // Storage type None has no value to read and gives null.
                default: return null;
            }
        }

        public static object GetParameterValue(Element element, BuiltInParameter builtInParameter) =>
            GetParameterValue(GetParameter(element, builtInParameter));

        public static object GetParameterValue(Element element, string parameterName) =>
            GetParameterValue(GetParameter(element, parameterName));

        public static object GetParameterValueInstaceOrType(Element element, string parameterName) =>
            GetParameterValue(GetParameter_InstanceOrType(element, parameterName));

        public static object GetParameterValueInstaceOrType(Element element, BuiltInParameter builtInParameter) =>
            GetParameterValue(GetParameter_InstanceOrType(element, builtInParameter));

        /// <summary>
        /// The value as the user sees it (apiValue false) or as the API stores it (apiValue true:
        /// doubles in internal units with invariant culture, element ids as their integer).
        /// </summary>
        public static string GetParameterValueString(Parameter parameter, bool apiValue)
        {
            if (parameter == null) return null;
            switch (parameter.StorageType) {
                case StorageType.String:
                    return parameter.AsString();
                case StorageType.Double:
                    // The invariant culture keeps the decimal point fixed, e.g. 0.5 gives "0.5"
                    // even where the user's culture writes "0,5".
                    return apiValue ? parameter.AsDouble().ToString(CultureInfo.InvariantCulture) : parameter.AsValueString();
                case StorageType.Integer:
                    return apiValue ? parameter.AsInteger().ToString(CultureInfo.InvariantCulture) : parameter.AsValueString();
                case StorageType.ElementId:
                    // The id is written as its integer value, e.g. "123456", which
                    // SetParameterValue can turn back into an ElementId.
                    return apiValue ? parameter.AsElementId().IntegerValue.ToString(CultureInfo.InvariantCulture) : parameter.AsValueString();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Both shortcuts ask for the display form, not the API form.
        /// </summary>
        public static string GetParameterValueString(Element element, string parameterName) =>
            GetParameterValueString(GetParameter(element, parameterName), false);

        public static string GetParameterValueString(Element element, BuiltInParameter builtInParameter) =>
            GetParameterValueString(GetParameter(element, builtInParameter), false);

        public static double GetParameterValueAsDouble(Element element, BuiltInParameter builtInParameter, double defaultValue)
        {
            Parameter parameter = GetParameter(element, builtInParameter);
            // Unlike the NotNullable variant, an unset parameter falls back to defaultValue
            // instead of returning what Revit stores.
            if (parameter == null || !parameter.HasValue) return defaultValue;
            if (parameter.StorageType == StorageType.Double) return parameter.AsDouble();
            // An integer is widened, e.g. 3 becomes 3.0; string and element-id parameters fall
            // through to defaultValue.
            if (parameter.StorageType == StorageType.Integer) return parameter.AsInteger();
            return defaultValue;
        }

        public static double GetParameterValueAsDoubleNotNullable(Element element, BuiltInParameter builtInParameter) =>
            GetParameterValueAsDoubleNotNullable(GetParameter(element, builtInParameter));

        public static double GetParameterValueAsDoubleNotNullable(Parameter parameter)
        {
            // Zero stands for missing, element-id and unparsable values alike, so it cannot be
            // told apart from a real zero.
            if (parameter == null) return 0d;
            switch (parameter.StorageType) {
                case StorageType.Double: return parameter.AsDouble();
                case StorageType.Integer: return parameter.AsInteger();
                case StorageType.String:
                    // NumberStyles.Float has no thousands or comma separator, so "2.5" gives 2.5
                    // but "2,5" fails and gives 0.
                    return double.TryParse(parameter.AsString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0d;
                default: return 0d;
            }
        }

        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(Element element, string parameterName) =>
            GetParameterValueAsDoubleNotNullable(GetParameter_InstanceOrType(element, parameterName));

        public static Element GetParameterValueAsElement(Element element, BuiltInParameter builtInParameter)
        {
            Parameter parameter = GetParameter(element, builtInParameter);
            if (parameter == null || parameter.StorageType != StorageType.ElementId) return null;
            // A non-null parameter implies a non-null element here, so element.Document can be
            // read safely.
            return CollectorUtils.GetElement(element.Document, parameter.AsElementId());
        }

        public static Element GetParameterValueAsElement(Element element, string parameterName)
        {
            Parameter parameter = GetParameter(element, parameterName);
            if (parameter == null || parameter.StorageType != StorageType.ElementId) return null;
            return CollectorUtils.GetElement(element.Document, parameter.AsElementId());
        }

        /// <summary>
        /// Copies every writable instance parameter of the source that the target has too, except
        /// the built-in ones listed; a value the target refuses is skipped.
        /// </summary>
        public static void CopyAllInstanceParameters(Element source, Element target, int[] excludedBuiltInParameters)
        {
            foreach (Parameter parameter in ParametersSet(source))
            {
                // Only internal definitions are checked against the list, and each is compared as
                // its int value, so shared parameters from external definitions are never
                // excluded.
                if (parameter.Definition is InternalDefinition d && excludedBuiltInParameters != null && excludedBuiltInParameters.Contains((int)d.BuiltInParameter))
                    continue;
                // The target parameter is matched by definition, not by name, so a same-named
                // parameter with a different definition is not written.
                Parameter targetParameter = target.get_Parameter(parameter.Definition);
                // An unset source parameter is skipped, so the target keeps its current value
                // instead of being cleared.
                if (targetParameter == null || targetParameter.IsReadOnly || !parameter.HasValue)
                    continue;
                // A Revit ArgumentException from Set is swallowed so that one refused value does
                // not stop the loop; any other exception still ends the copy.
                try
                {
                    // Raw storage values are copied, so Yes/No values travel as 0/1, and storage
                    // type None writes nothing.
                    switch (parameter.StorageType)
                    {
                        case StorageType.String: targetParameter.Set(parameter.AsString()); break;
                        case StorageType.Integer: targetParameter.Set(parameter.AsInteger()); break;
                        case StorageType.Double: targetParameter.Set(parameter.AsDouble()); break;
                        case StorageType.ElementId: targetParameter.Set(parameter.AsElementId()); break;
                    }
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException) { }
            }
        }

        public static bool SetParameterValue(Element element, BuiltInParameter builtInParameter, object value) =>
            SetParameterValue(GetParameter(element, builtInParameter), value);

        public static bool SetParameterValue(Element element, string parameterName, object value) =>
            SetParameterValue(GetParameter(element, parameterName), value);

        /// <summary>
        /// Writes a value converted to the parameter's storage type (bool to 1/0, numbers between
        /// int and double, text parsed with the invariant culture). False when the parameter is
        /// missing, read-only or the value does not convert.
        /// </summary>
        public static bool SetParameterValue(Parameter parameter, object value)
        {
            // Returns before any conversion, so a read-only target is never touched.
            if (parameter == null || parameter.IsReadOnly) return false;
            // A missing transaction is passed on to the caller, and every other exception, such as
            // a failed Convert call, is reported as false.
            try {
                switch (parameter.StorageType) {
                    case StorageType.String:
                        // Null becomes an empty string; other values are formatted with the
                        // invariant culture, e.g. 2.5 gives "2.5" and true gives "True".
                        return parameter.Set(value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture));
                    case StorageType.Double:
                        if (value is string text) {
                            // Text that does not parse returns false without writing anything.
                            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed)) return false;
                            return parameter.Set(parsed);
                        }
                        return parameter.Set(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    case StorageType.Integer:
                        // A bool becomes 1 or 0, matching how GetParameterValue turns Yes/No
                        // values into bools.
                        if (value is bool flag) return parameter.Set(flag ? 1 : 0);
                        if (value is string number) {
                            // "true" or "False" is tried before the integer parse, so a value read
                            // from a Yes/No parameter and formatted as text can be written back;
                            // "1" goes to int.TryParse.
                            if (bool.TryParse(number, out bool parsedFlag)) return parameter.Set(parsedFlag ? 1 : 0);
                            if (!int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsedNumber)) return false;
                            return parameter.Set(parsedNumber);
                        }
                        // Convert.ToInt32 rounds a double to the nearest even integer, e.g. 2.5
                        // gives 2 and 3.5 gives 4.
                        return parameter.Set(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    case StorageType.ElementId:
                        if (value is ElementId id) return parameter.Set(id);
                        if (value is Element referenced) return parameter.Set(referenced.Id);
                        // A number becomes an id, e.g. 42 gives ElementId 42; a value outside the
                        // int range throws, which the catch turns into false.
                        return parameter.Set(new ElementId(Convert.ToInt32(value, CultureInfo.InvariantCulture)));
                    default:
                        return false;
                }
            }
            catch (Autodesk.Revit.Exceptions.ModificationOutsideTransactionException) { throw; }
            catch { return false; }
        }

        public static FamilyParameter AddParameter(FamilyManager familyManager, string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            // Unlike the lookups, this passes straight to the FamilyManager with no null check, so
            // failures reach the caller.
            return familyManager.AddParameter(parameterName, groupTypeId, specTypeId, isInstance);
        }

        public static void Set(FamilyManager familyManager, FamilyParameter familyParameter, double value)
        {
            familyManager.Set(familyParameter, value);
        }

        public static void Set(FamilyManager familyManager, FamilyParameter familyParameter, string value)
        {
            familyManager.Set(familyParameter, value);
        }

        /// <summary>
        /// The element's mark; empty when it has none.
        /// </summary>
        public static string GetMark(this Element element)
        {
            // The display form of the mark is read, and a missing parameter or value gives an
            // empty string rather than null.
            return GetParameterValueString(element, BuiltInParameter.ALL_MODEL_MARK) ?? string.Empty;
        }
    }
}
