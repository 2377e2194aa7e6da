// Stand-in for Revit's Autodesk.Revit.DB.View3D: a 3D view, with the section box that clips what it shows.
namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        private BoundingBoxXYZ _sectionBox = new BoundingBoxXYZ { Min = new XYZ(-100, -100, -100), Max = new XYZ(100, 100, 100), Enabled = false };

        internal View3D()
        {
            ViewType = ViewType.ThreeD;
            ViewDirection = new XYZ(-1, 1, -1).Normalize();
        }

        /// <summary>
        /// An isometric view from the south east, named "{3D} 1", "{3D} 2"...
        /// </summary>
        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            CheckType(document, viewFamilyTypeId, ViewFamily.ThreeDimensional);
            var view = new View3D();
            view.SetTypeIdInternal(viewFamilyTypeId);
            XYZ direction = view.ViewDirection;
            XYZ right = XYZ.BasisZ.CrossProduct(direction).Normalize();
            view.Orient(XYZ.Zero, right, direction.CrossProduct(right).Normalize(), direction);
            view.SetNameInternal(NextName(document, "{3D}"));
            return document.AddElement(view);
        }

        public BoundingBoxXYZ GetSectionBox() => Copy(_sectionBox);

        /// <summary>
        /// Sets the box; a box that is not enabled turns the section box off.
        /// </summary>
        public void SetSectionBox(BoundingBoxXYZ boundingBox)
        {
            if (boundingBox == null) throw new System.ArgumentNullException(nameof(boundingBox));
            Document?.CheckModifiable();
            BoundingBoxXYZ old = _sectionBox;
            _sectionBox = Copy(boundingBox);
            Document?.RecordUndo(() => _sectionBox = old);
        }

        private static BoundingBoxXYZ Copy(BoundingBoxXYZ box) =>
            new BoundingBoxXYZ { Min = box.Min, Max = box.Max, Transform = box.Transform, Enabled = box.Enabled };

        public bool IsPerspective { get; internal set; }
    }
}
