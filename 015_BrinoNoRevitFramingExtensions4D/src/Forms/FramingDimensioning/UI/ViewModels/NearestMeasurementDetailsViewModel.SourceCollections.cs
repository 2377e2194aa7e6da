/*
 * Fills the choice lists of the nearest-element page the same way as the measurement details page,
 * plus every nearest search direction, but builds no overall-dimension modes.
 */
using System;
using System.Linq;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public partial class NearestMeasurementDetailsViewModel
    {
        private void InitializeSourceCollections()
        {
            HorizontalSides = Enum.GetValues(typeof(HorizontalDirection)).Cast<HorizontalDirection>().ToList();
            VerticalSides = Enum.GetValues(typeof(VerticalDirection)).Cast<VerticalDirection>().ToList();
            SearchNearestDirections = Enum.GetValues(typeof(SearchForNearestDirection)).Cast<SearchForNearestDirection>().ToList();
            MeasureSidesByView = DefaultMeasureConfigurationFactory.GetMeasureSidesByView();
        }
    }
}
