// Stand-in for Revit's Autodesk.Revit.DB.PlanViewRange: a plan view's range, each plane as a level and an offset from it.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class PlanViewRange
    {
        private readonly Dictionary<PlanViewPlane, ElementId> _levels = new Dictionary<PlanViewPlane, ElementId>();
        private readonly Dictionary<PlanViewPlane, double> _offsets = new Dictionary<PlanViewPlane, double>();

        /// <summary>
        /// Every plane starts on the given level with fixed offsets, and this stub offers no way to
        /// change them, unlike Revit, which reports the view's own range.
        /// </summary>
        internal PlanViewRange(ElementId levelId)
        {
            foreach (PlanViewPlane plane in System.Enum.GetValues(typeof(PlanViewPlane)))
                _levels[plane] = levelId;
            _offsets[PlanViewPlane.TopClipPlane] = 7.5;
            _offsets[PlanViewPlane.CutPlane] = 4.0;
            _offsets[PlanViewPlane.BottomClipPlane] = 0.0;
            _offsets[PlanViewPlane.UnderlayBottom] = 0.0;
            _offsets[PlanViewPlane.ViewDepthPlane] = 0.0;
        }

        public ElementId GetLevelId(PlanViewPlane planViewPlane) => _levels[planViewPlane];

        public double GetOffset(PlanViewPlane planViewPlane) => _offsets[planViewPlane];
    }
}
