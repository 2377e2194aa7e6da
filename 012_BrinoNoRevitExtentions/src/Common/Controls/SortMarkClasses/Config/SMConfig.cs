/*
 * A category's sort-mark setup, saved as XML, with the live Document attached afterwards through
 * SetData. The category constructor sets the target parameter and a default mark of the number
 * alone. FixAndRemoveNonAvailableParams matches every saved parameter against those the elements
 * really have, and the AvailableParametersFor methods build the choice lists for each role,
 * leaving out the sort-mark parameter itself. EnsureFilterLines keeps at least three filter lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Ac.Mui;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// A sort-mark configuration of one category: which parameters group, number, sub-number and
    /// sort the elements, how the mark is built and which parameter receives it.
    /// </summary>
    [Serializable]
    public class SMConfig : BrinoNo.Repository.Configuration.Interfaces.IConfiguration
    {
        /// <summary>
        /// Shared by every configuration, since the field is static.
        /// </summary>
        public static string ElementDataParameterName = "SortMarkElementData";

        public SMConfig()
        {
        }

        public SMConfig(Category category, string parameterName) : this()
        {
            CategoryName = category?.Name;
            // CategoryId is -1 when there is no category; SMEnums reads nothing from the document
            // in that case.
            CategoryId = category?.Id?.IntegerValue ?? -1;
            ConfigurationName = CategoryName;
            if (!string.IsNullOrWhiteSpace(parameterName))
            {
                // The chosen parameter becomes both the configuration parameter and the predefined
                // sort-mark parameter, as one shared object.
                ConfigurationParameter = new SMParameter(parameterName, SMParameter.ParameterType.Project, SMParameter.ParameterSource.Instance, SMParameter.ParameterStorageType.String);
                PredefinedParameters.ParameterSortMark = ConfigurationParameter;
            }
            // A new configuration's mark is the bare sort number; this runs after the mark
            // parameter is set, so that parameter is not changed by it.
            Mark.Add(new SMMarkPart(PredefinedParameters.ParameterSortMarkNumber));
            EnsureFilterLines();
        }

        /// <summary>
        /// Each new instance gets a fresh GUID; a loaded configuration gets its saved value when
        /// the serializer sets the property.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationGUID { get => GUID; set => GUID = value; }

        public string ConfigurationName { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public string CategoryName { get; set; }

        public int CategoryId { get; set; } = -1;

        public SmConfigType Type { get; set; } = SmConfigType.Marking;

        public SMNumberingType NumberingType { get; set; } = SMNumberingType.Standard;

        public SMParameter ConfigurationParameter { get; set; } = new SMParameter();

        public SMPredefinedParameters PredefinedParameters { get; set; } = new SMPredefinedParameters();

        public SMParameters ParamsGroupBy { get; set; } = new SMParameters();

        public SMParameters ParamsNumberBy { get; set; } = new SMParameters();

        public SMParameters ParamsSubNumberBy { get; set; } = new SMParameters();

        public SMParameters ParamsSortBy { get; set; } = new SMParameters();

        public List<SMMarkPart> Mark { get; set; } = new List<SMMarkPart>();

        public SMEnums Enums { get; set; } = new SMEnums();

        public const int FilterLinesCount = 3;

        public List<SMFilter> ElementsFilter { get; set; } = new List<SMFilter>();

        public bool ExcludeVoidElements { get; set; }

        public bool KeepMarkValue { get; set; }

        public bool ClearSortingDataForElements { get; set; }

        public bool DescendingSort { get; set; }

        public bool DoNotNumberTheOnlyItemInGroup { get; set; }

        public bool DoNotSubNumberTheOnlyItemInGroup { get; set; }

        public bool NonCompactSorting { get; set; }

        public bool UseProjectUnitRounding { get; set; }

        public bool SortByLines { get; set; }

        /// <summary>
        /// Not saved, so a loaded configuration has no Document until SetData is called;
        /// SetTolerationText then falls back to millimetres, and SMEnums finds no values.
        /// </summary>
        [XmlIgnore]
        public Document Document { get; private set; }

        public void SetData(DocumentContainer documentContainer)
        {
            SetData(documentContainer?.Doc);
        }

        /// <summary>
        /// Also completes the filter lines to the three the form shows.
        /// </summary>
        public void SetData(Document document)
        {
            Document = document;
            EnsureFilterLines();
        }

        /// <summary>
        /// Only fills up to three lines and never removes extra ones; a null list is replaced
        /// first.
        /// </summary>
        public void EnsureFilterLines()
        {
            ElementsFilter = ElementsFilter ?? new List<SMFilter>();
            while (ElementsFilter.Count < FilterLinesCount)
                ElementsFilter.Add(new SMFilter());
        }

        public void SetSortByLines(bool sortByLines)
        {
            SortByLines = sortByLines;
        }

        /// <summary>
        /// Takes the found state, storage and units of each configured parameter from the
        /// parameters the elements have, and drops configured parameters the elements lack.
        /// </summary>
        public void FixAndRemoveNonAvailableParams(SMParameters available)
        {
            // The sort-mark parameter is kept even when the elements lack it, only marked with
            // Exists = false, while the other lists drop such parameters.
            PredefinedParameters.ParameterSortMark = Fix(PredefinedParameters.ParameterSortMark, available) ?? Missing(PredefinedParameters.ParameterSortMark);
            // Points the configuration parameter at the same fixed object when both share an
            // internal name.
            if (ConfigurationParameter != null && ConfigurationParameter.InternalName == PredefinedParameters.ParameterSortMark.InternalName)
                ConfigurationParameter = PredefinedParameters.ParameterSortMark;
            foreach (SMParameters list in new[] { ParamsGroupBy, ParamsNumberBy, ParamsSubNumberBy, ParamsSortBy })
            {
                // The lists are emptied and refilled in place, so anything holding these
                // SMParameters objects sees the change.
                var fixedList = list.Select(p => Fix(p, available)).Where(p => p != null).ToList();
                list.Clear();
                list.AddRange(fixedList);
            }
            // Loops over a copy because missing parts are removed from Mark inside the loop;
            // calculated parts are kept without a match.
            foreach (SMMarkPart part in Mark.ToList())
            {
                if (part.Parameter?.Type == SMParameter.ParameterType.Calculated)
                    continue;
                part.Parameter = Fix(part.Parameter, available);
                if (part.Parameter == null)
                    Mark.Remove(part);
            }
        }

        public SMParameters AvailableParametersForGroupBy(SMParameters all) => Without(all, PredefinedParameters.ParameterSortMark);

        public SMParameters AvailableParametersForNumberBy(SMParameters all) => Without(all, PredefinedParameters.ParameterSortMark);

        public SMParameters AvailableParametersForSortBy(SMParameters all) => Without(all, PredefinedParameters.ParameterSortMark);

        /// <summary>
        /// The sort-number parameter always comes first; usedOnly limits the rest to grouping and
        /// numbering parameters, without the sort-by ones.
        /// </summary>
        public SMParameters AvailableParametersForMark(SMParameters all, bool usedOnly)
        {
            var result = new SMParameters();
            result.AddIfNotContains(PredefinedParameters.ParameterSortMarkNumber);
            IEnumerable<SMParameter> source = usedOnly ? ParamsGroupBy.Concat(ParamsNumberBy).Concat(ParamsSubNumberBy) : all;
            result.AddRangeIfNotContains(source.Where(p => p.FullGuid != PredefinedParameters.ParameterSortMark.FullGuid));
            return result;
        }

        /// <summary>
        /// Shows the tolerance of the sort-by parameters in the document's length unit.
        /// </summary>
        public void SetTolerationText(ref SMParameterCollector collector)
        {
            if (collector == null)
                return;
            // Any unit system other than imperial, and a missing document, give millimetres.
            collector.TolerationInMillimeters = Document?.DisplayUnitSystem != DisplayUnit.IMPERIAL;
            collector.labelToleration.Text = Localization.GetString("labelToleration", "Toleration") + (collector.TolerationInMillimeters ? " [mm]:" : " [ft]:");
        }

        /// <summary>
        /// Only grouping and numbering parameters, not sort-by ones; SMEnums builds its structural
        /// value lists from these.
        /// </summary>
        public SMParameters GetBuildInParameters() => new SMParameters(ParamsGroupBy.Concat(ParamsNumberBy).Concat(ParamsSubNumberBy).Where(p => p.Type == SMParameter.ParameterType.Built));

        private static SMParameters Without(SMParameters all, SMParameter excluded) =>
            new SMParameters((all ?? new SMParameters()).Where(p => excluded == null || p.FullGuid != excluded.FullGuid));

        /// <summary>
        /// Match order is FullGuid, then internal name from the same instance or type side, then a
        /// display name equal to the saved internal name. The found object from the available list
        /// is returned, not the saved one, so its state, storage and units win.
        /// </summary>
        private static SMParameter Fix(SMParameter parameter, SMParameters available)
        {
            if (parameter == null)
                return null;
            SMParameter found = available?.FirstOrDefault(p => p.FullGuid == parameter.FullGuid)
                ?? available?.FirstOrDefault(p => p.InternalName == parameter.InternalName && p.IsTypeSource == parameter.IsTypeSource)
                ?? available?.FirstOrDefault(p => p.DisplayName == parameter.InternalName && p.IsTypeSource == parameter.IsTypeSource);
            return found;
        }

        /// <summary>
        /// Changes the given object in place.
        /// </summary>
        private static SMParameter Missing(SMParameter parameter)
        {
            parameter.Exists = false;
            return parameter;
        }
    }
}
