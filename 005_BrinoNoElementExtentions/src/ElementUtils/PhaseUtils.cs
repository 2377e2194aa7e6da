using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class PhaseUtils
    {
        /// <summary>
        /// The phase the element was created in; without one, the last phase of the project.
        /// </summary>
        public static Phase GetPhase(Element element)
        {
            if (element == null) return null;
            Parameter created = ParameterUtilsAc.GetParameter(element, BuiltInParameter.PHASE_CREATED);
            if (created != null && created.StorageType == StorageType.ElementId)
            {
                if (CollectorUtils.GetElement(element.Document, created.AsElementId()) is Phase phase) return phase;
            }
            return CollectorUtils.GetElementsOfClass(element.Document, typeof(Phase)).OfType<Phase>().LastOrDefault();
        }
    }
}
