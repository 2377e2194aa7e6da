/*
 * Turns an SMParameter configuration entry into a ParamInfo for a given document. ToParamInfo
 * picks the built-in parameter, then chooses a value provider, checker and converters from the
 * storage type. GetParameterProvider decides how the Parameter is located on an Element, and
 * ToParameterSource and ToStorageType translate the SMParameter enums into the ones ParamInfo
 * stores. ToParamInfo returns null when it cannot build a result.
 */
using BrinoNo.BimCore.Enums;
using BrinoNo.BimCore.Models.Parameters;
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
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.HelperClasses
{
    public static class SMParameterExtensions
    {
        /// <summary>
        /// Gives null when the parameter neither exists nor has its own value provider, when its
        /// storage type is None or unlisted, or when any step throws.
        /// </summary>
        public static ParamInfo ToParamInfo(this SMParameter smParam, Document doc)
        {
            try
            {
                if ((smParam.Exists || smParam.ValueProvider != null) &&
                    (smParam.StorageType == SMParameter.ParameterStorageType.Double ||
                     smParam.StorageType == SMParameter.ParameterStorageType.Integer ||
                     smParam.StorageType == SMParameter.ParameterStorageType.String ||
                     smParam.StorageType == SMParameter.ParameterStorageType.ElementId))
                {
                    // Checkers and converters start as empty defaults. Only the unit-aware Double
                    // branch replaces the converters, and the ElementId and String branches keep
                    // every default.
                    IValueCheckForObject stringChecker = new EmptyValueChecker();
                    IValueCheckForObject valueChecker = new EmptyValueChecker();
                    IValueCheckForObject doubleChecker = new DoubleValueChecker();
                    IValueCheckForObject intChecker = new IntegerValueChecker();

                    IValueConverter<object, object> valueConverterToApi = new EmptyValueConverter();
                    IValueConverter<object, object> valueConverterFromApi = new EmptyValueConverter();
                    IValueProvider<Element, Parameter> paramProvider = null;
                    IValueGeterAndSetter<Element, Parameter, object> valueProviderParam = new EmptyValueProvider<Element, Parameter, object>();
                    var criteriaList = new List<Common.Filtering.Interfaces.ICriteriaComparer<Element, Parameter, object>>()
                    {
                        new Common.Filtering.Implementations.CriteriaComparers.EmptyCriteriaComparer<Element, Parameter>()
                    };
                    var bip = BuiltInParameter.INVALID;

                    if (smParam.Type == SMParameter.ParameterType.Built)
                    {
                        // An InternalName that Enum.Parse cannot read as a BuiltInParameter throws
                        // here, and the outer catch turns that into a null result.
                        bip = (BuiltInParameter)  Enum.Parse(typeof(BuiltInParameter), smParam.InternalName);
                    }

                    // Covers non-built parameters and a parsed INVALID alike: the stored BiP is
                    // used instead, and it may itself be INVALID, which makes GetParameterProvider
                    // look the parameter up by name.
                    if (bip == BuiltInParameter.INVALID)
                    {
                        bip = smParam.BiP;
                    }

                    switch (smParam.StorageType)
                    {
                        case SMParameter.ParameterStorageType.Double:
                            // With a valid unit type, checking and both conversions use the
                            // document's units. Otherwise only the plain double checker applies
                            // and values pass through the empty converters unchanged.
                            if (MyUnit.IsValidUnitType(smParam.ParameterUnitType))
                            {
                                valueChecker = new ApiValueChecker(doc, smParam.ParameterUnitType);
                                valueConverterToApi = new ToApiValueConverter(doc, smParam.ParameterUnitType);
                                valueConverterFromApi = new FromApiValueConverter(doc, smParam.ParameterUnitType);
                            }
                            else
                            {
                                valueChecker = doubleChecker;
                            }
                            paramProvider = smParam.GetParameterProvider(bip);
                            valueProviderParam = new DoubleByParamValueProvider(paramProvider);
                            break;
                        case SMParameter.ParameterStorageType.Integer:
                            // Branch order matters: a value provider already set on the
                            // SMParameter wins over every bip test, and in that case the checker
                            // stays empty.
                            if (smParam.ValueProvider != null)
                            {
                                valueProviderParam = smParam.ValueProvider;
                            }
                            else if (smParam.DefinitionParameterType == SpecTypeId.Boolean.YesNo)
                            {
                                paramProvider = smParam.GetParameterProvider(bip);
                                valueProviderParam = new IntegerByParamValueProvider(paramProvider); 
                            }
                            else if ((int)bip == -1001006)
                            {
                                valueChecker = stringChecker;
                                paramProvider = smParam.GetParameterProvider(bip);
                                valueProviderParam = new StringAsValueProviders(paramProvider);
                            }
                            else if ((int)bip == -1001550)
                            {
                                valueProviderParam = new StringAsValueProviders(new ParameterByFamilyBuiltInProvider(bip));
                            }
                            else
                            {
                                // All remaining integer parameters are checked with
                                // IntegerValueChecker.
                                valueChecker = intChecker;
                                paramProvider = smParam.GetParameterProvider(bip);
                                valueProviderParam = new IntegerByParamValueProvider(paramProvider);
                            }
                            break;
                        case SMParameter.ParameterStorageType.ElementId:
                            paramProvider = smParam.GetParameterProvider(bip);
                            valueProviderParam = new NameByElementIdByParamValueProvider(paramProvider);
                            break;
                        case SMParameter.ParameterStorageType.String:
                            paramProvider = smParam.GetParameterProvider(bip);
                            valueProviderParam = new StringByParamValueProvider(paramProvider);
                            break;
                    }

                    // Source and ParamStorageType are translated by the two extension methods at
                    // the end of this class; the other fields are copied from the SMParameter or
                    // taken from the choices made above.
                    ParamInfo res = new ParamInfo()
                    {
                        Guid = smParam.FullGuid,
                        BiP = bip,
                        Name = smParam.DisplayName,
                        ParameterProvider = valueProviderParam,
                        ValueChecker = valueChecker,
                        ValueConverterFromApi = valueConverterFromApi,
                        ValueConverterToApi = valueConverterToApi,
                        Source = smParam.Source.ToParameterSource(),
                        ParamStorageType = smParam.StorageType.ToStorageType(),
                        Type = smParam.DefinitionParameterType,
                        UT = smParam.ParameterUnitType
                    };
                    return res;
                }
            }
            catch
            {
            }
            // Reached when the guard at the top fails or when an exception was swallowed.
            return null;
        }

        /// <summary>
        /// Every branch replaces the empty default provider. With a valid bip, only TypeParameter
        /// reads from the element's type, so SharedTypeParameter falls to the instance built-in
        /// provider. Without a bip, the lookup is by InternalName, and the second argument is true
        /// only for the shared sources. Example: Source SharedTypeParameter with bip INVALID gives
        /// ParameterByTypeParameterNameProviderAndSharedOrNot(InternalName, true).
        /// </summary>
        public static IValueProvider<Element, Parameter> GetParameterProvider(this SMParameter smParam, BuiltInParameter bip)
        {
            IValueProvider<Element, Parameter> paramProvider = new EmptyParameterProvider();

            if (bip != BuiltInParameter.INVALID)
            {
                if (smParam.Source == SMParameter.ParameterSource.TypeParameter)
                {
                    paramProvider = new ParameterByTypeBuiltInProvider(bip);
                }
                else
                {
                    paramProvider = new ParameterByBuiltInProvider(bip);
                }
            }
            else
            {
                if (smParam.Source == SMParameter.ParameterSource.TypeParameter || 
                    smParam.Source == SMParameter.ParameterSource.SharedTypeParameter)
                {
                    paramProvider = new ParameterByTypeParameterNameProviderAndSharedOrNot(smParam.InternalName, smParam.Source == SMParameter.ParameterSource.SharedTypeParameter);
                }
                else
                {
                    paramProvider = new ParameterByParameterNameProviderAndSharedOrNot(smParam.InternalName, smParam.Source == SMParameter.ParameterSource.SharedParameter);
                }
            }

            return paramProvider;
        }

        /// <summary>
        /// The mapping is one-to-one except that TypeParameter and ManuallyInput map to Type, both
        /// instance calculated kinds map to Calculated, and unknown values map to Instance.
        /// </summary>
        public static ParameterSource ToParameterSource(this SMParameter.ParameterSource source)
        {
            switch (source)
            {
                case SMParameter.ParameterSource.Instance:
                    return ParameterSource.Instance;
                case SMParameter.ParameterSource.Type:
                    return ParameterSource.Type;
                case SMParameter.ParameterSource.SharedParameter:
                    return ParameterSource.InstanceShared;
                case SMParameter.ParameterSource.TypeParameter:
                    return ParameterSource.Type;
                case SMParameter.ParameterSource.SharedTypeParameter:
                    return ParameterSource.TypeShared;
                case SMParameter.ParameterSource.CalculatedParameter:
                    return ParameterSource.Calculated;
                case SMParameter.ParameterSource.InstanceCalculatedParameter:
                    return ParameterSource.Calculated;
                // TypeCalculated keeps a separate result and is not merged into Calculated.
                case SMParameter.ParameterSource.TypeCalculated:
                    return ParameterSource.TypeCalculated;
                case SMParameter.ParameterSource.ManuallyInput:
                    return ParameterSource.Type;
                default:
                    return ParameterSource.Instance;
            }
        }

        /// <summary>
        /// None and any value not listed both give StorageType.None, so this conversion never
        /// throws.
        /// </summary>
        public static Autodesk.Revit.DB.StorageType ToStorageType(this SMParameter.ParameterStorageType storageType)
        {
            switch (storageType)
            {
                case SMParameter.ParameterStorageType.Double:
                    return Autodesk.Revit.DB.StorageType.Double;
                case SMParameter.ParameterStorageType.String:
                    return Autodesk.Revit.DB.StorageType.String;
                case SMParameter.ParameterStorageType.Integer:
                    return Autodesk.Revit.DB.StorageType.Integer;
                case SMParameter.ParameterStorageType.ElementId:
                    return Autodesk.Revit.DB.StorageType.ElementId;
                case SMParameter.ParameterStorageType.None:
                    return Autodesk.Revit.DB.StorageType.None;
                default:
                    return Autodesk.Revit.DB.StorageType.None;
            }
        }
    }
}
