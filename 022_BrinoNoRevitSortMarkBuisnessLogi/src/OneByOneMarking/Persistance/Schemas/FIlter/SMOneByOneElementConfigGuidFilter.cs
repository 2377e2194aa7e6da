/*
 * Filters Revit elements by reading each element's stored one-by-one number record through the
 * schema provider. It passes only elements not already stamped with the given configuration GUID
 * and last-number tag. The schema is resolved once in the constructor and reused for every lookup.
 */
using System;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementUtils.PersistanceUtils;
using BrinoNo.ElementUtils.StorageUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas.FIlter
{
    public class SMOneByOneElementConfigGuidFilter : IFilter<Element>
    {
        public string Guid { get; set; } = "A1AFA3C1-AADB-45AB-978A-3358BAB1E130";
        public string Name { get; set; }

        private string _configurationGuid;
        private string _lastConfigNumberGUID;
        private IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;
        Schema _schema;
        public SMOneByOneElementConfigGuidFilter(IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider, string configurationGuid, string lastConfigNumberGUID)
        {
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
            _configurationGuid = configurationGuid;
            _lastConfigNumberGUID = lastConfigNumberGUID;
            _schema = _elementNumberSchemaProvider.Provide().GetOrCreateSchema();
        }

        public bool Belongs(Element item)
        {
            try
            {
                SMOneByOneElementNumber result = _elementNumberSchemaProvider.Provide().GetInfo(item, _schema);
                // Both GUIDs must match for the element to be excluded. An element with no record
                // (null result), or with a record from another configuration or another tag,
                // passes.
                if (result?.ConfigurationGUID == _configurationGuid && result?.LastConfigNumberGUID == _lastConfigNumberGUID)
                {
                    return false;
                }
            }
            catch
            {
            }


            // An exception while reading the record also ends up here, so the element is treated
            // as not yet numbered.
            return true;
        }

        public void Reset()
        {
        }
    }
}
