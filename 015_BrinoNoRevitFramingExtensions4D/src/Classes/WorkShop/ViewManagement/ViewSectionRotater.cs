using System;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    /// <summary>
    /// Turns section views by turning their viewers about the view direction; clockwise is as the
    /// viewer sees the view's frame turn.
    /// </summary>
    public class ViewSectionRotater
    {
        public void RotateViewSection(View view, ViewSectionRotation rotation)
        {
            if (!(view is ViewSection section))
                return;
            switch (rotation)
            {
                case ViewSectionRotation.Rotate90Clockwise:
                    RotateSectionViewer90(section, true);
                    break;
                case ViewSectionRotation.Rotate90CounterClockwise:
                    RotateSectionViewer90(section, false);
                    break;
                case ViewSectionRotation.Rotate180:
                    RotateSectionViewer180(section, true);
                    break;
            }
        }

        /// <summary>
        /// The turn by a quarter about the view direction.
        /// </summary>
        public Transform GetRotateSectionView90Transform(ViewSection view, bool clockwise)
        {
            return Transform.CreateRotation(view.ViewDirection, clockwise ? -Math.PI / 2 : Math.PI / 2);
        }

        public Transform GetRotateSectionView180Transform(ViewSection view, bool clockwise)
        {
            return Transform.CreateRotation(view.ViewDirection, clockwise ? -Math.PI : Math.PI);
        }

        public void RotateSectionViewer90(ViewSection view, bool clockwise)
        {
            Rotate(view, view.ViewDirection, clockwise ? -Math.PI / 2 : Math.PI / 2);
        }

        public void RotateSectionViewer180(ViewSection view, bool clockwise)
        {
            Rotate(view, view.ViewDirection, clockwise ? -Math.PI : Math.PI);
        }

        /// <summary>
        /// Turns the section about its up direction so that it looks the other way.
        /// </summary>
        public void FlipSectionViewer180(ViewSection view)
        {
            Rotate(view, view.UpDirection, Math.PI);
        }

        private static void Rotate(ViewSection view, XYZ axis, double angle)
        {
            var viewer = view.GetViewer();
            if (viewer != null)
            {
                ElementTransformUtils.RotateElement(view.Document, viewer.Id, Line.CreateUnbound(view.CropBox.Transform.Origin, axis), angle);
            }
        }
    }
}
