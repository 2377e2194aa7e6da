/*
 * Builds ParamInfo entries that are not read from a document parameter. Two of them are list items
 * whose names are localized captions: one for choosing a parameter through a predefined
 * configuration, and one for creating a new shared parameter. The third is the calculated sort
 * mark number. Each entry carries one of the GUID strings below as its Guid.
 */
using BrinoNo.BimCore.Enums;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.HelperClasses
{
    public class AdditionalCalculatedParamInfoUtils
    {
        /// <summary>
        /// These fields are public and not readonly, so reassigning one changes the Guid of every
        /// ParamInfo built after that.
        /// </summary>
        public static string ByConfigParamGuid = "6D0E0173-3C21-4896-B996-9FB0F8EF743B";
        public static string CreateSharedParamGuid = "9F2B2CB6-2F4E-4915-B0DB-F47B31083911";
        public static string CalculatedSortMarkParamGuid = "954C61B0-1066-4FE2-89EE-4832D32C8857";

        public static ParamInfo ConstructByConfigurationParamInfo()
        {
            // Every call returns a new instance, so callers can change the result without
            // affecting later calls.
            ParamInfo res = new ParamInfo()
            {
                Guid = ByConfigParamGuid,
                Name = TranslationUtilities.GetText("globalCaptionParameterByConfiguration", "<Select Predefined Configuration with Parameter>"),
            };
            return res;
        }

        public static ParamInfo ConstructCreateSharedParamParamInfo()
        {
            ParamInfo res = new ParamInfo()
            {
                Guid = CreateSharedParamGuid,
                Name = TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem", "<Create New Shared Parameter>")
            };
            return res;
        }

        /// <summary>
        /// A read-only integer of calculated source. No built-in parameter, providers or
        /// checkers are set on it.
        /// </summary>
        public static ParamInfo ConstructSortMarkNumberParameterData()
        {
            var res = new ParamInfo()
            {
                Guid = CalculatedSortMarkParamGuid,
                Name = TranslationUtilities.GetText("globalCaptionSortMarkNumber", "Sort Mark Number"),
                Source = ParameterSource.Calculated,
                ParamStorageType = Autodesk.Revit.DB.StorageType.Integer,
                IsReadOnly = true
            };

            return res;
        }       
    }
}
