/*
 * One filter line, saved as the GUIDs of what to filter by and how, the criteria text and the join
 * to the next line. The value provider, comparer and converters are not saved and must be attached
 * after loading. Until the provider and comparer are set the line is inactive and lets every
 * element through.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.Filtering.Model;
using BrinoNo.Common.ValueConverter.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// One filter line of a configuration: the value read from an element is compared with the
    /// criteria by the chosen comparer; NextFilterJoinOperation joins it to the following line.
    /// </summary>
    [Serializable]
    public class SMFilter
    {
        /// <summary>
        /// Saved as text; matching them to live providers and comparers happens elsewhere.
        /// </summary>
        public string FilterByGuid { get; set; } = string.Empty;

        public string FilterCriteriaGuid { get; set; } = string.Empty;

        public string Criteria { get; set; } = string.Empty;

        public FilterBooleanOperation NextFilterJoinOperation { get; set; } = FilterBooleanOperation.And;

        [XmlIgnore]
        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }

        [XmlIgnore]
        public ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; }

        [XmlIgnore]
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }

        [XmlIgnore]
        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }

        /// <summary>
        /// Needs both the provider and the comparer; the converters are optional.
        /// </summary>
        [XmlIgnore]
        public bool IsActive => ValueProvider != null && CriteriaComparer != null;

        public bool Belongs(Element element)
        {
            if (!IsActive)
                return true;
            // The criteria text is converted on every call, so it is converted once per element
            // tested.
            object criteria = CriteriaValueConverterToApi != null ? CriteriaValueConverterToApi.Convert(Criteria, false) : Criteria;
            return CriteriaComparer.MeetsCriteria(element, ValueProvider, criteria);
        }
    }
}
