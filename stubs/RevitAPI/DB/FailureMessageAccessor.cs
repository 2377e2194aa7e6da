// Stand-in for Revit's Autodesk.Revit.DB.FailureMessageAccessor: one failure posted while a transaction ends.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailureMessageAccessor
    {
        internal FailureMessageAccessor(FailureSeverity severity, string description, ICollection<ElementId> failingElementIds)
        {
            Severity = severity;
            Description = description;
            FailingElementIds = new List<ElementId>(failingElementIds ?? new ElementId[0]);
        }

        internal FailureSeverity Severity { get; }

        internal string Description { get; }

        internal List<ElementId> FailingElementIds { get; }

        internal FailureDefinitionId DefinitionId { get; set; } = new FailureDefinitionId(System.Guid.Empty);

        public FailureDefinitionId GetFailureDefinitionId() => DefinitionId;

        public FailureSeverity GetSeverity() => Severity;
    }
}
