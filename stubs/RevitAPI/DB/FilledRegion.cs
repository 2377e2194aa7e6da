// Stand-in for Revit's Autodesk.Revit.DB.FilledRegion: a region of one view filled with the pattern of its type, bounded by closed curve loops.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilledRegion : Element
    {
        private List<CurveLoop> _boundaries = new List<CurveLoop>();

        internal FilledRegion() { SetCategoryInternal(BuiltInCategory.OST_DetailComponents); }

        public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries)
        {
            if (!(document.GetElement(typeId) is FilledRegionType))
                throw new Autodesk.Revit.Exceptions.ArgumentException("typeId is not a filled region type.", nameof(typeId));
            if (!(document.GetElement(viewId) is View))
                throw new Autodesk.Revit.Exceptions.ArgumentException("viewId is not a view.", nameof(viewId));
            if (boundaries == null || boundaries.Count == 0 || boundaries.Any(b => b == null || b.NumberOfCurves() == 0 || b.IsOpen()))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The boundaries must be closed curve loops.", nameof(boundaries));
            var region = new FilledRegion { _boundaries = boundaries.ToList(), OwnerViewId = viewId };
            region.SetTypeIdInternal(typeId);
            return document.AddElement(region);
        }

        internal override IList<GeometryObject> BuildGeometry(Options options) =>
            _boundaries.SelectMany(b => b).Cast<GeometryObject>().ToList();
    }
}
