/*
 * Fills the choice lists of the measurement details page: every horizontal and vertical side, the
 * sides allowed per view from DefaultMeasureConfigurationFactory, and a list of overall-dimension
 * modes for each measurement type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public partial class MeasurementDetailsViewModel
    {
        /// <summary>
        /// The sides and the overall dimension modes offered: a total diagonal is an overall
        /// dimension itself, so it offers none of them.
        /// </summary>
        private void InitializeSourceCollections()
        {
            HorizontalSides = Enum.GetValues(typeof(HorizontalDirection)).Cast<HorizontalDirection>().ToList();
            VerticalSides = Enum.GetValues(typeof(VerticalDirection)).Cast<VerticalDirection>().ToList();
            MeasureSidesByView = DefaultMeasureConfigurationFactory.GetMeasureSidesByView();
            // One display model per AddTotalMeasurementMode: the enum name as key and the text
            // looked up with "label" plus that name, for example "labelNone" for None.
            var modes = Enum.GetValues(typeof(AddTotalMeasurementMode)).Cast<AddTotalMeasurementMode>()
                .Select(x => new Common.Model.DisplayModel<AddTotalMeasurementMode>(x.ToString(), Ac.Mui.Localization.GetString("label" + x, x.ToString()), x))
                .ToList();
            // Has an entry for every MeasurementType. TotalDiagonal gets a Where filter that keeps
            // only None, evaluated again each time it is enumerated; every other type shares the
            // same full list.
            AllAddToTotalMeasurementModes = Enum.GetValues(typeof(MeasurementType)).Cast<MeasurementType>().ToDictionary(
                x => x,
                x => x == MeasurementType.TotalDiagonal ? modes.Where(m => m.Value == AddTotalMeasurementMode.None) : (IEnumerable<Common.Model.DisplayModel<AddTotalMeasurementMode>>)modes);
        }
    }
}
