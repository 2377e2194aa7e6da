// Stand-in for Revit's Autodesk.Revit.DB.LabelUtils: the user-visible labels of built-in parameters, groups and specs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        private static readonly Dictionary<BuiltInParameter, string> ParameterLabels = new Dictionary<BuiltInParameter, string>();

        /// <summary>
        /// The registered label, else one made from the member name; a built-in id this stand-in
        /// does not name gets "Parameter &lt;id&gt;".
        /// </summary>
        public static string GetLabelFor(BuiltInParameter parameterId)
        {
            lock (ParameterLabels)
                if (ParameterLabels.TryGetValue(parameterId, out string label)) return label;
            if (parameterId == BuiltInParameter.INVALID || (int)parameterId >= 0)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter id is not a built-in parameter.", nameof(parameterId));
            if (!Enum.IsDefined(typeof(BuiltInParameter), parameterId))
                return "Parameter " + (int)parameterId;
            // Unlike Revit's own wording, an unregistered name is spelled out from the enum, so
            // WALL_ATTR_WIDTH_PARAM gives "Wall Attr Width" where Revit shows "Width".
            string text = parameterId.ToString().Replace("_PARAM", string.Empty).Replace('_', ' ').ToLowerInvariant();
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
        }

        public static string GetLabelForGroup(ForgeTypeId groupTypeId) => LabelOfTypeId(groupTypeId);

        public static string GetLabelForSpec(ForgeTypeId specTypeId) => LabelOfTypeId(specTypeId);

        internal static void RegisterLabel(BuiltInParameter parameterId, string label)
        {
            if (parameterId == BuiltInParameter.INVALID || string.IsNullOrEmpty(label)) return;
            lock (ParameterLabels)
                if (!ParameterLabels.ContainsKey(parameterId)) ParameterLabels[parameterId] = label;
        }

        private static string LabelOfTypeId(ForgeTypeId typeId)
        {
            // A null id gives an empty string here rather than Revit's ArgumentNullException.
            if (typeId == null || typeId.Empty()) return string.Empty;
            string id = typeId.TypeId;
            int colon = id.LastIndexOf(':');
            int dash = id.IndexOf('-', colon + 1);
            string name = id.Substring(colon + 1, (dash < 0 ? id.Length : dash) - colon - 1);
            int dot = name.LastIndexOf('.');
            if (dot >= 0) name = name.Substring(dot + 1);
            name = Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
            return name.Length == 0 ? string.Empty : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }
    }
}
