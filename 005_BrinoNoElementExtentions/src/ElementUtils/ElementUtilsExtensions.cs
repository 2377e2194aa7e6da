/*
 * Exposes element, parameter, view and document helpers as extension methods. Most are one-line
 * forwards to ParameterUtilsAc, ElementInfoUtils, CollectorUtils, ViewUtils, DocumentUtils,
 * PhaseUtils and TransformationUtils, so their behaviour on null or missing input is whatever
 * those helpers do. A few hold their own logic: the integer and nullable-double reads check
 * HasValue and storage type first, the typed and string setters convert or parse the incoming
 * value before handing it to ParameterUtilsAc.SetParameterValue, and the family-and-type name is
 * built here. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// The ParameterUtilsAc, ElementInfoUtils and DocumentUtils helpers as extension methods.
    /// </summary>
    public static class ElementUtilsExtensions
    {
        /// <summary>
        /// Whether the element's solids hold any volume.
        /// </summary>
        public static bool IsNonZeroVolume(this Element element) =>
            element.get_Geometry(new Options())?.OfType<Solid>().Any(x => x.Volume > 1.0e-9) == true;

        public static Parameter GetParameter(this Element element, BuiltInParameter builtInParameter) =>
            ParameterUtilsAc.GetParameter(element, builtInParameter);

        public static Parameter GetParameter(this Element element, string parameterName) =>
            ParameterUtilsAc.GetParameter(element, parameterName);

        /// <summary>
        /// Unlike the other GetParameter overloads, this reads the definition straight from the
        /// element, and a null element gives null.
        /// </summary>
        public static Parameter GetParameter(this Element element, Definition definition) => element?.get_Parameter(definition);

        public static string GetParameterValueString(this Element element, BuiltInParameter builtInParameter) =>
            ParameterUtilsAc.GetParameterValueString(element, builtInParameter);

        public static ParameterSet ParametersSet(this Element element) => ParameterUtilsAc.ParametersSet(element);

        public static List<Element> GetElementsByCategory(this Document document, Category category) =>
            CollectorUtils.GetElementsOfCategory(document, category);

        public static object GetParameterValue(this Element element, BuiltInParameter builtInParameter) =>
            ParameterUtilsAc.GetParameterValue(element, builtInParameter);

        public static object GetParameterValue(this Element element, string parameterName) =>
            ParameterUtilsAc.GetParameterValue(element, parameterName);

        public static int GetParameterValueAsInteger(this Element element, BuiltInParameter builtInParameter, int defaultValue)
        {
            Parameter parameter = ParameterUtilsAc.GetParameter(element, builtInParameter);
            // A missing or empty parameter, or one not stored as an integer (a double or a
            // string), gives defaultValue rather than a converted value; Yes/No parameters are
            // stored as integers, so they are read here.
            if (parameter == null || !parameter.HasValue || parameter.StorageType != StorageType.Integer) return defaultValue;
            return parameter.AsInteger();
        }

        public static Element GetParameterValueAsElement(this Element element, string parameterName) =>
            ParameterUtilsAc.GetParameterValueAsElement(element, parameterName);

        public static bool SetParameterValue(this Parameter parameter, object value) => ParameterUtilsAc.SetParameterValue(parameter, value);

        public static List<View> GetViewsOnSheet(this ViewSheet sheet) => ViewUtils.GetViewsOnSheet(sheet);

        public static Element GetParameterValueAsElement(this Element element, BuiltInParameter builtInParameter) =>
            ParameterUtilsAc.GetParameterValueAsElement(element, builtInParameter);

        public static double? GetParameterValueAsDoubleNullable(this Element element, string parameterName)
        {
            Parameter parameter = ParameterUtilsAc.GetParameter(element, parameterName);
            if (parameter == null || !parameter.HasValue) return null;
            if (parameter.StorageType == StorageType.Double) return parameter.AsDouble();
            // Integer storage is widened, so a parameter holding 3 gives 3.0; string and
            // element-id storage give null, as do missing or empty parameters.
            if (parameter.StorageType == StorageType.Integer) return parameter.AsInteger();
            return null;
        }

        public static double GetParameterValueAsDoubleNotNullable(this Element element, BuiltInParameter builtInParameter) =>
            ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, builtInParameter);

        /// <summary>
        /// Whether the Yes/No parameter of the name, the instance's or else the type's, is set; false
        /// when neither has it.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullableInstanceOrType(this Element element, string parameterName) =>
            ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(element, parameterName) != 0;

        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, object value) =>
            ParameterUtilsAc.SetParameterValue(element, builtInParameter, value);

        public static bool SetParameterValue(this Element element, string parameterName, object value) =>
            ParameterUtilsAc.SetParameterValue(element, parameterName, value);

        /// <summary>
        /// Converts the value to the given type first (e.g. a grid cell's text to double), then writes it.
        /// </summary>
        public static bool SetParameterValue(this Element element, string parameterName, object value, Type valueType)
        {
            // Starts from the raw value, so null, DBNull and a value already of valueType pass
            // through unconverted.
            object converted = value;
            try {
                // Converts only when the value is not already of valueType. For a nullable target
                // such as double?, the underlying double is used. Example: "2,5" with valueType
                // double gives 2.5 under a culture with a comma decimal separator. A failed
                // conversion returns false before anything is written.
                if (value != null && valueType != null && value != DBNull.Value && !valueType.IsInstanceOfType(value))
                    converted = Convert.ChangeType(value, Nullable.GetUnderlyingType(valueType) ?? valueType, CultureInfo.CurrentCulture);
            }
            catch { return false; }
            // DBNull is handed on as null.
            return ParameterUtilsAc.SetParameterValue(element, parameterName, converted == DBNull.Value ? null : converted);
        }

        /// <summary>
        /// Writes a value typed by the user: numbers are read in the user's culture, then in the invariant one.
        /// </summary>
        public static bool SetParameterValueString(this Element element, string parameterName, string value)
        {
            Parameter parameter = ParameterUtilsAc.GetParameter(element, parameterName);
            // An unknown parameter name gives false and nothing is written.
            if (parameter == null) return false;
            switch (parameter.StorageType) {
                case StorageType.Double:
                    // The user's culture is tried first and then the invariant one. Under a
                    // comma-decimal culture, "2.5" fails the first parse, because Float does not
                    // allow group separators, and the invariant parse then gives 2.5. If both
                    // fail, the method gives false.
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double d)
                        || double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        return ParameterUtilsAc.SetParameterValue(parameter, d);
                    return false;
                case StorageType.Integer:
                    // Integers are parsed only in the user's culture. Text that is not an integer
                    // is passed on as the string itself, and ParameterUtilsAc decides what to do
                    // with it.
                    if (int.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out int i))
                        return ParameterUtilsAc.SetParameterValue(parameter, i);
                    return ParameterUtilsAc.SetParameterValue(parameter, value);
                default:
                    // String, element-id and other storage types receive the text unchanged.
                    return ParameterUtilsAc.SetParameterValue(parameter, value);
            }
        }

        /// <summary>
        /// With typeClass left null, any type element is returned.
        /// </summary>
        public static Element GetObjectTypeAsElement(this Element element, Type typeClass = null) =>
            ElementInfoUtils.GetObjectTypeAsElement(element, typeClass);

        public static ElementType GetObjectTypeAsElementType(this Element element) => ElementInfoUtils.GetObjectTypeAsElementType(element);

        public static string GetFullId(this Element element) => ElementInfoUtils.GetFullId(element);

        /// <summary>
        /// "Family: Type" for a type or for an element through its type; the name alone when there is no family.
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element)
        {
            // A null element gives an empty string; ElementInfoUtils.GetFamilyAndTypeName gives
            // null in that case.
            if (element == null) return string.Empty;
            ElementType type = element as ElementType ?? ElementInfoUtils.GetObjectTypeAsElementType(element);
            // Without a type, the element's own name is used.
            string typeName = type?.Name ?? element.Name ?? string.Empty;
            string familyName = type?.FamilyName ?? string.Empty;
            // Example: a type named 600x600 in family Table gives "Table: 600x600"; a type with an
            // empty family name gives just "600x600".
            return string.IsNullOrEmpty(familyName) ? typeName : familyName + ": " + typeName;
        }

        public static string GetViewName(this View view) => view?.Name ?? string.Empty;

        public static void SetViewName(this View view, string name)
        {
            // Only a non-empty name that differs from the current one is written, so setting the
            // same name again changes nothing.
            if (view != null && !string.IsNullOrEmpty(name) && view.Name != name) view.Name = name;
        }

        public static ICollection<ElementId> DeleteElement(this Document document, Element element) =>
            DocumentUtils.DeleteElement(document, element);

        /// <summary>
        /// Reads Host directly, giving null for a null or unhosted instance.
        /// </summary>
        public static Element GetHost(this FamilyInstance familyInstance) => familyInstance?.Host;

        public static Phase GetPhase(this Element element) => PhaseUtils.GetPhase(element);

        public static void MoveElement(this Element element, XYZ translation, bool regenerate) =>
            TransformationUtils.MoveElement(element, translation, regenerate);

        /// <summary>
        /// The corners of the element's box, each taken onto the line.
        /// </summary>
        public static List<XYZ> GetBoundingBoxPointsOnCurve(this Element element, Line line)
        {
            // A null view asks for the model-space box; an element without a box gives an empty
            // list.
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            var points = new List<XYZ>();
            if (box == null) return points;
            // The 2×2×2 min/max combinations give the box's eight corners, and each is projected
            // to its nearest point on the line, so the list always holds eight points, possibly
            // repeated.
            foreach (double x in new[] { box.Min.X, box.Max.X })
                foreach (double y in new[] { box.Min.Y, box.Max.Y })
                    foreach (double z in new[] { box.Min.Z, box.Max.Z })
                        points.Add(line.Project(new XYZ(x, y, z)).XYZPoint);
            return points;
        }
    }
}
