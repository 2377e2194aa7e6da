/*
 * Walks the elements, reads the parameters of each element and of its type, and builds one
 * ParamInfo per parameter key. Each ParamInfo gets a provider that finds the parameter again and
 * reads its value according to the storage type. The first descriptor seen for a key wins. The
 * result is ordered by the numeric value of Source, then by name.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.BimCore.Enums;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues.Double;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues.Integer;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues.String;
using BrinoNo.Common.ValueProviders.Implementations.Parameters;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;

namespace BrinoNo.BimCore.Services.Parameters
{
    /// <summary>
    /// The parameters the elements and their types have, once each, as readable and writable
    /// descriptors; instance parameters first, each kind by name.
    /// </summary>
    public class ParamInfosByElementsProvider : IValueProvider<IEnumerable<IBimElement>, IEnumerable<ParamInfo>>
    {
        private readonly DocumentContainer _docH;

        public ParamInfosByElementsProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<ParamInfo> Provide(IEnumerable<IBimElement> elements)
        {
            var result = new Dictionary<string, ParamInfo>();
            // Wrappers whose element is null are skipped. Instance parameters are added before the
            // type parameters of the same element, so a shared GUID found on both keeps the
            // instance descriptor.
            foreach (Element element in (elements ?? Enumerable.Empty<IBimElement>()).Select(x => x.E).Where(e => e != null))
            {
                Add(result, element, false);
                // An element without a type has an invalid type id, for which GetElement returns
                // null, so no type parameters are added.
                Element type = element.Document.GetElement(element.GetTypeId());
                if (type != null) Add(result, type, true);
            }
            return result.Values.OrderBy(p => (int)p.Source).ThenBy(p => p.Name).ToList();
        }

        private static void Add(Dictionary<string, ParamInfo> result, Element element, bool isType)
        {
            foreach (Parameter parameter in element.Parameters)
            {
                ParamInfo info = Construct(parameter, isType);
                // Parameters without a definition give no descriptor. For a duplicate key the
                // first descriptor stays, and its P points at the parameter of the element it was
                // built from.
                if (info != null && !result.ContainsKey(info.Guid)) result[info.Guid] = info;
            }
        }

        private static ParamInfo Construct(Parameter parameter, bool isType)
        {
            Definition definition = parameter.Definition;
            if (definition == null) return null;
            // Definitions that are not internal, or internal ones without a built-in parameter,
            // stay INVALID. The provider then looks the parameter up by name and shared flag.
            BuiltInParameter bip = (definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
            IValueProvider<Element, Parameter> provider = bip != BuiltInParameter.INVALID
                ? (isType ? (IValueProvider<Element, Parameter>)new ParameterByTypeBuiltInProvider(bip) : new ParameterByBuiltInProvider(bip))
                : isType ? (IValueProvider<Element, Parameter>)new ParameterByTypeParameterNameProviderAndSharedOrNot(definition.Name, parameter.IsShared)
                : new ParameterByParameterNameProviderAndSharedOrNot(definition.Name, parameter.IsShared);
            ByParamValueProviderBase valueProvider;
            // String and None storage use the string reader.
            switch (parameter.StorageType)
            {
                case StorageType.Double: valueProvider = new DoubleByParamValueProvider(provider); break;
                case StorageType.Integer: valueProvider = new IntegerByParamValueProvider(provider); break;
                case StorageType.ElementId: valueProvider = new NameByElementIdByParamValueProvider(provider); break;
                default: valueProvider = new StringByParamValueProvider(provider); break;
            }
            ParameterSource source = isType ? (parameter.IsShared ? ParameterSource.TypeShared : ParameterSource.Type)
                : (parameter.IsShared ? ParameterSource.InstanceShared : ParameterSource.Instance);
            // The key is the GUID for a shared parameter, otherwise source plus name. For example,
            // a type built-in ALL_MODEL_TYPE_COMMENTS gives Type:ALL_MODEL_TYPE_COMMENTS and an
            // instance project parameter named Zone gives Instance:Zone, so same-named instance
            // and type parameters stay apart.
            return new ParamInfo
            {
                Guid = parameter.IsShared ? parameter.GUID.ToString() : source + ":" + (bip != BuiltInParameter.INVALID ? bip.ToString() : definition.Name),
                Name = definition.Name,
                Source = source,
                ParamStorageType = parameter.StorageType,
                IsReadOnly = parameter.IsReadOnly,
                BiP = bip,
                Type = definition.GetDataType(),
                P = parameter,
                ParameterProvider = valueProvider,
            };
        }
    }
}
