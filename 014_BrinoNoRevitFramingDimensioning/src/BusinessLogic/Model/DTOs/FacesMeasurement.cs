/*
 * Bundles a sequence of face measurements with optional horizontal and vertical totals, and
 * enumerates them as one flat sequence with the face entries first and the two totals last.
 */
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using System.Collections;
using System.Collections.Generic;
namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class FacesMeasurement : IEnumerable<Measurement>
    {
        public IEnumerable<Measurement> Measurements { get; set; }
        public Measurement TotalHorizontal { get; private set; }
        public Measurement TotalVertical { get; private set; }
        /// <summary>
        /// The totals keep their default values here, yet enumeration still yields them as the
        /// final two items.
        /// </summary>
        public FacesMeasurement(IEnumerable<Measurement> faceMeasurements)
        {
            Measurements = faceMeasurements;
        }
        public FacesMeasurement(IEnumerable<Measurement> faceMeasurements, Measurement totalHorizontal, Measurement totalVertical) : this(faceMeasurements)
        {
            TotalHorizontal = totalHorizontal;
            TotalVertical = totalVertical;
        }
        /// <summary>
        /// The iterator is lazy: it reads Measurements and the totals only when enumerated, so
        /// later changes show up, and a null Measurements throws at that point.
        /// </summary>
        public IEnumerator<Measurement> GetEnumerator()
        {
            foreach (Measurement measurement in Measurements)
            {
                yield return measurement;
            }
            yield return TotalHorizontal;
            yield return TotalVertical;
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
