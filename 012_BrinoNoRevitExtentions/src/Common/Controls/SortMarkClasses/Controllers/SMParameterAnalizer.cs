/*
 * Builds the list of parameters a user can pick from by walking the given elements. It starts with
 * the predefined number parameter when a configuration is given, then adds each element's instance
 * parameters and, once per distinct type, its type parameters. FromParameter converts each Revit
 * Parameter, and SMParameters keeps the first one per FullGuid, so an instance parameter found
 * earlier wins over a type parameter with the same identity.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// Finds the parameters the elements (and their types) have, as sort-mark parameters.
    /// </summary>
    public static class SMParameterAnalizer
    {
        public static SMParameters CollectParameters(SMConfig config, List<Element> elements)
        {
            var result = new SMParameters();
            if (config != null)
                result.AddIfNotContains(config.PredefinedParameters.ParameterSortMarkNumber);
            // Type IDs already read, so a type shared by many elements is scanned once.
            var seenTypes = new HashSet<int>();
            foreach (Element element in elements ?? new List<Element>())
            {
                foreach (Parameter parameter in element.Parameters)
                    result.AddIfNotContains(FromParameter(parameter, false));
                Element type = element.Document?.GetElement(element.GetTypeId());
                if (type != null && seenTypes.Add(type.Id.IntegerValue))
                    foreach (Parameter parameter in type.Parameters)
                        result.AddIfNotContains(FromParameter(parameter, true));
            }
            return result;
        }

        /// <summary>
        /// Returns null when there is no definition, which AddIfNotContains ignores. Built-ins get
        /// their enum name and type Built; others use the definition name and are Shared or Project
        /// by IsShared, with a GUID only when shared.
        /// </summary>
        public static SMParameter FromParameter(Parameter parameter, bool fromType)
        {
            if (parameter?.Definition == null)
                return null;
            BuiltInParameter bip = (parameter.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
            var smParameter = new SMParameter
            {
                Exists = true,
                BiP = bip,
                InternalName = bip != BuiltInParameter.INVALID ? bip.ToString() : parameter.Definition.Name,
                DisplayNameValue = parameter.Definition.Name,
                Type = bip != BuiltInParameter.INVALID ? SMParameter.ParameterType.Built : parameter.IsShared ? SMParameter.ParameterType.Shared : SMParameter.ParameterType.Project,
                Guid = parameter.IsShared ? parameter.GUID.ToString() : string.Empty,
                StorageType = ToStorageType(parameter.StorageType),
                DefinitionParameterType = parameter.Definition.GetDataType(),
                ParameterUnitType = parameter.Definition.GetDataType()
            };
            // Source combines where the parameter was found, instance or type, with whether it is
            // shared.
            if (fromType)
                smParameter.Source = parameter.IsShared ? SMParameter.ParameterSource.SharedTypeParameter : SMParameter.ParameterSource.TypeParameter;
            else
                smParameter.Source = parameter.IsShared ? SMParameter.ParameterSource.SharedParameter : SMParameter.ParameterSource.Instance;
            return smParameter;
        }

        /// <summary>
        /// Storage types other than these four map to None.
        /// </summary>
        private static SMParameter.ParameterStorageType ToStorageType(StorageType storageType)
        {
            switch (storageType)
            {
                case StorageType.Double:
                    return SMParameter.ParameterStorageType.Double;
                case StorageType.Integer:
                    return SMParameter.ParameterStorageType.Integer;
                case StorageType.String:
                    return SMParameter.ParameterStorageType.String;
                case StorageType.ElementId:
                    return SMParameter.ParameterStorageType.ElementId;
                default:
                    return SMParameter.ParameterStorageType.None;
            }
        }
    }
}
