// Stand-in for Revit's Autodesk.Revit.DB.ViewSection: a section view, looking along its box's Z axis at what the box holds.
namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        internal ViewSection() { ViewType = ViewType.Section; }

        /// <summary>
        /// A section whose box gives its orientation (X right, Y up, Z towards the viewer) and its
        /// crop; named "Section 1", "Section 2"...
        /// </summary>
        public static ViewSection CreateSection(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox)
        {
            CheckType(document, viewFamilyTypeId, ViewFamily.Section, ViewFamily.Elevation, ViewFamily.Detail);
            if (sectionBox == null) throw new System.ArgumentNullException(nameof(sectionBox));
            var view = new ViewSection();
            view.SetTypeIdInternal(viewFamilyTypeId);
            Transform t = sectionBox.Transform;
            view.Orient(t.Origin, t.BasisX, t.BasisY, t.BasisZ);
            view.CropBox = new BoundingBoxXYZ { Min = sectionBox.Min, Max = sectionBox.Max, Transform = new Transform(t) };
            view.CropBoxActive = true;
            view.SetNameInternal(NextName(document, "Section"));
            return document.AddElement(view);
        }
    }
}
