using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.GenericValueProviders;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// What a dimensioning rule offers where it sets nothing itself.
    /// </summary>
    public static class DefaultMeasureConfigurationFactory
    {
        /// <summary>
        /// The category whose parameters a rule's texts and groups are chosen from: the rule's own,
        /// else reinforcement for a rebar rule and structural framing for any other.
        /// </summary>
        public static BuiltInCategory GetCategoryForParametersWhenCategoryInvalid(MeasureRule rule)
        {
            if (rule.Category != BuiltInCategory.INVALID)
            {
                return rule.Category;
            }
            return rule is RebarMeasureRule ? BuiltInCategory.OST_Rebar : BuiltInCategory.OST_StructuralFraming;
        }

        /// <summary>
        /// The sides a dimension line can be placed on, by the way the element is seen and what is
        /// measured: a horizontal extent above or below the element, a vertical one left or right
        /// of it; the length and diagonals above or below where the element lies across the view,
        /// none where it is seen end on (a section).
        /// </summary>
        public static IReadOnlyDictionary<ElementViewType, IDictionary<MeasurementType, IValueProvider<MeasureRule, MeasureSide[]>>> GetMeasureSidesByView()
        {
            var topBottom = new[] { MeasureSide.Top, MeasureSide.Bottom };
            var leftRight = new[] { MeasureSide.Left, MeasureSide.Right };
            return new[] { ElementViewType.Plan, ElementViewType.Section, ElementViewType.Elevation }.ToDictionary(
                view => view,
                view => (IDictionary<MeasurementType, IValueProvider<MeasureRule, MeasureSide[]>>)Enum.GetValues(typeof(MeasurementType)).Cast<MeasurementType>().ToDictionary(
                    type => type,
                    type => (IValueProvider<MeasureRule, MeasureSide[]>)new GenericValueProvider<MeasureRule, MeasureSide[]>(rule =>
                        type == MeasurementType.Horizontal ? topBottom
                        : type == MeasurementType.Vertical ? leftRight
                        : view == ElementViewType.Section ? new MeasureSide[0]
                        : topBottom)));
        }
    }
}
