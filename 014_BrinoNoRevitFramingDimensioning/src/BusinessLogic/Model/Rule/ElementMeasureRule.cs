using System;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A dimensioning configuration: which dimensions an element gets in a view, and how far from
    /// the element their lines run.
    /// </summary>
    public class ElementMeasureRule : MeasureRule
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        /// <summary>
        /// Dimensions along the view's right direction.
        /// </summary>
        public bool MeasureHorizontal { get; set; } = true;

        /// <summary>
        /// Dimensions along the view's up direction.
        /// </summary>
        public bool MeasureVertical { get; set; } = true;

        /// <summary>
        /// Distance of the dimension line from the element, in feet.
        /// </summary>
        public double Offset { get; set; } = 1.0;

        public CutsSettings CutsSettings { get; set; }
    }
}
