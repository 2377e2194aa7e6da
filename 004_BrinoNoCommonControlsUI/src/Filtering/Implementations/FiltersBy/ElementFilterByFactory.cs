/*
 * Builds filter entries for a built-in or a shared parameter, choosing by storage type how the
 * value is read, which comparers are offered and how typed criteria are checked and converted.
 * Both public methods only choose the parameter lookup, the name and the key, and then hand off to
 * Create. Doubles with a spec are checked and converted against the document's display units.
 * Doubles without a spec and integers get plain number checks and no conversion. Element ids are
 * read as the name of the referenced element, and every other storage type is read as text.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers;
using BrinoNo.Common.Filtering.Implementations.FiltersBy;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueChecking.Implementations;
using BrinoNo.Common.ValueChecking.Interfaces;
using BrinoNo.Common.ValueConverter.Implementations;
using BrinoNo.Common.ValueConverter.Interfaces;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues.Double;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues.Integer;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues.String;
using BrinoNo.Common.ValueProviders.Implementations.Parameters;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.CommonControls.Filtering.Implementations.FiltersBy
{
    /// <summary>
    /// Filter lines for one parameter: the value read by its storage type, the comparers for text
    /// or numbers, and numbers typed in the document's units when the parameter has a spec.
    /// </summary>
    public static class ElementFilterByFactory
    {
        /// <summary>
        /// fromElementType reads the parameter from the element's type instead of the element
        /// itself; the key is the enum's numeric value written as text.
        /// </summary>
        public static ElementFilterBy<Element, Parameter> GetBuiltinParameterFilter(BuiltInParameter builtInParameter, Document document,
            StorageType storageType, ForgeTypeId specTypeId, bool fromElementType)
        {
            IValueProvider<Element, Parameter> parameterProvider = fromElementType
                ? (IValueProvider<Element, Parameter>)new ParameterByTypeBuiltInProvider(builtInParameter)
                : new ParameterByBuiltInProvider(builtInParameter);

            return Create(LabelUtils.GetLabelFor(builtInParameter), ((int)builtInParameter).ToString(), parameterProvider, document, storageType, specTypeId);
        }

        /// <summary>
        /// Each element is searched by name among its shared parameters only, so the GUID serves as
        /// the key but plays no part in the lookup.
        /// </summary>
        public static ElementFilterBy<Element, Parameter> GetSharedParameterFilter(Parameter parameter, Document document)
        {
            return Create(parameter.Definition.Name, parameter.GUID.ToString(),
                new ParameterByParameterNameProviderAndSharedOrNot(parameter.Definition.Name, true), document,
                parameter.StorageType, parameter.Definition.GetDataType());
        }

        private static ElementFilterBy<Element, Parameter> Create(string name, string guid, IValueProvider<Element, Parameter> parameterProvider,
            Document document, StorageType storageType, ForgeTypeId specTypeId)
        {
            IValueGeterAndSetter<Element, Parameter, object> valueProvider;
            List<ICriteriaComparer<Element, Parameter, object>> criterias;
            // These defaults stay in the ElementId and text branches: no value check and an
            // identity conversion in both directions.
            IValueCheckForObject valueChecker = new EmptyValueChecker();
            IValueConverter<object, object> toApi = new EmptyValueConverter();
            IValueConverter<object, object> fromApi = new EmptyValueConverter();

            switch (storageType)
            {
                case StorageType.Double:
                    valueProvider = new DoubleByParamValueProvider(parameterProvider);
                    criterias = CriteriaProvider<Element, Parameter>.GetAllDoubleCriteriaComparers();
                    // Unit-aware checking and conversion are used only when a non-empty spec is
                    // given.
                    if (specTypeId != null && !specTypeId.Empty())
                    {
                        valueChecker = new ApiValueChecker(document, specTypeId);
                        // toApi turns a value typed in the document's display unit into the
                        // internal double, and fromApi turns an internal value back into display
                        // text.
                        toApi = new ToApiValueConverter(document, specTypeId);
                        fromApi = new FromApiValueConverter(document, specTypeId);
                    }
                    else
                    {
                        valueChecker = new DoubleValueChecker();
                    }
                    break;
                case StorageType.Integer:
                    valueProvider = new IntegerByParamValueProvider(parameterProvider);
                    // Integers share the comparers that the Double branch uses.
                    criterias = CriteriaProvider<Element, Parameter>.GetAllDoubleCriteriaComparers();
                    valueChecker = new IntegerValueChecker();
                    break;
                case StorageType.ElementId:
                    // Read as the referenced element's name and compared as text; an unset or
                    // unknown id reads as null.
                    valueProvider = new NameByElementIdByParamValueProvider(parameterProvider);
                    criterias = CriteriaProvider<Element, Parameter>.GetAllStringCriteriaComparers();
                    break;
                default:
                    // String storage and any other storage type end up here and are read through
                    // AsString.
                    valueProvider = new StringByParamValueProvider(parameterProvider);
                    criterias = CriteriaProvider<Element, Parameter>.GetAllStringCriteriaComparers();
                    break;
            }

            // All four branches assign valueProvider and criterias, so every field of the result
            // is set.
            return new ElementFilterBy<Element, Parameter>
            {
                Name = name,
                Guid = guid,
                ValueProvider = valueProvider,
                Criterias = criterias,
                CriteriaValueChecker = valueChecker,
                CriteriaValueConverterToApi = toApi,
                CriteriaValueConverterFromApi = fromApi
            };
        }
    }
}
