using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// One dimension to be drawn: the faces it measures and the line it runs along.
    /// </summary>
    public class Measurement
    {
        public Measurement(IEnumerable<Reference> references, Line line)
        {
            References = new List<Reference>(references);
            Line = line;
        }

        public List<Reference> References { get; }

        public Line Line { get; }
    }
}
