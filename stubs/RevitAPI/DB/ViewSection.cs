// Stand-in for Revit's Autodesk.Revit.DB.ViewSection: a section view, looking along its box's Z axis at what the box holds.
namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        internal ViewSection() { ViewType = ViewType.Section; }

        /// <summary>
        /// Moves the view with its crop box by the vector, as moving its marker does.
        /// </summary>
        internal void Move(XYZ translation) => Apply(Transform.CreateTranslation(translation));

        /// <summary>
        /// Turns the view with its crop box about the axis, as turning its marker does.
        /// </summary>
        internal void Rotate(Line axis, double angle)
        {
            XYZ point = axis.IsBound ? axis.GetEndPoint(0) : axis.Origin;
            Transform turn = Transform.CreateRotation(axis.Direction, angle);
            turn.Origin = point - turn.OfVector(point);
            Apply(turn);
        }

        private void Apply(Transform t)
        {
            XYZ oldOrigin = Origin, oldRight = RightDirection, oldUp = UpDirection, oldView = ViewDirection;
            BoundingBoxXYZ oldBox = CropBox;
            Transform crop = oldBox.Transform;
            Orient(t.OfPoint(Origin), t.OfVector(RightDirection), t.OfVector(UpDirection), t.OfVector(ViewDirection));
            CropBox = new BoundingBoxXYZ
            {
                Min = oldBox.Min,
                Max = oldBox.Max,
                Transform = new Transform(crop) { Origin = t.OfPoint(crop.Origin), BasisX = t.OfVector(crop.BasisX), BasisY = t.OfVector(crop.BasisY), BasisZ = t.OfVector(crop.BasisZ) }
            };
            Document.RecordUndo(() => { Orient(oldOrigin, oldRight, oldUp, oldView); CropBox = oldBox; });
        }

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
            document.AddElement(view);
            document.AddElement(new SectionViewer(view));
            return view;
        }
    }
}
