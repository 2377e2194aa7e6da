using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The state the insert rules share: the application, the table of related (host) elements
    /// in its "ElementObject" column, and whether their parameters were changed; and the layout
    /// of points along a run.
    /// </summary>
    public class ElementInserRules
    {
        protected UIApplication _uiApp;
        protected DataTable _relatedElements1;
        protected bool _relatedElementsParametersChanged;

        /// <summary>
        /// Gives the instance's "Slope" the slope of its host ("Slope" of the host, else that of
        /// the curve: rise over run).
        /// </summary>
        public static void CopySlopeFromHost(FamilyInstance familyInstance, Element host, Curve curve)
        {
            Parameter slope = familyInstance?.LookupParameter("Slope");
            if (slope == null || slope.IsReadOnly || slope.StorageType != StorageType.Double)
            {
                return;
            }
            Parameter hostSlope = host?.LookupParameter("Slope");
            if (hostSlope != null && hostSlope.StorageType == StorageType.Double)
            {
                slope.Set(hostSlope.AsDouble());
                return;
            }
            XYZ vector = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            double run = Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
            slope.Set(run < 1.0e-9 ? 0 : vector.Z / run);
        }

        /// <summary>
        /// Points along the curve between startExtention from its start and endExtention from its
        /// end: a fixed number spread over that span, or points a distance apart placed by the
        /// justification (Left from the start, Right from the end, Center/Middle centred, Equally
        /// in the middle of equal parts). rest is the length left over and segmentLength the
        /// spacing used.
        /// </summary>
        protected List<XYZ> GetPointsOnLine_new(Curve curve, double startExtention, double endExtention, bool fixNumber, int number, double distance, Justification justification, ref double rest, ref double segmentLength, ref SEExtensionOption extensionOption)
        {
            double length = curve.Length - startExtention - endExtention;
            if (length < 0 || (!fixNumber && distance <= 0) || (fixNumber && number < 1))
            {
                return null;
            }
            var offsets = new List<double>();
            if (fixNumber && justification == Justification.Equally)
            {
                segmentLength = length / number;
                for (int i = 0; i < number; i++) offsets.Add(segmentLength * (i + 0.5));
                rest = 0;
            }
            else if (fixNumber)
            {
                segmentLength = number == 1 ? 0 : length / (number - 1);
                double first = number > 1 ? 0 : justification == Justification.Right ? length
                    : justification == Justification.Left ? 0 : length / 2;
                for (int i = 0; i < number; i++) offsets.Add(first + segmentLength * i);
                rest = 0;
            }
            else if (justification == Justification.Equally)
            {
                int parts = Math.Max(1, (int)Math.Floor(length / distance + 1.0e-9));
                segmentLength = length / parts;
                for (int i = 0; i < parts; i++) offsets.Add(segmentLength * (i + 0.5));
                rest = 0;
            }
            else
            {
                int steps = (int)Math.Floor(length / distance + 1.0e-9);
                segmentLength = distance;
                rest = length - steps * distance;
                double first = justification == Justification.Left ? 0 : justification == Justification.Right ? rest : rest / 2;
                for (int i = 0; i <= steps; i++) offsets.Add(first + distance * i);
            }
            XYZ start = curve.GetEndPoint(0);
            XYZ direction = (curve.GetEndPoint(1) - start).Normalize();
            var points = new List<XYZ>();
            foreach (double offset in offsets)
            {
                points.Add(start + direction * (startExtention + offset));
            }
            return points;
        }
    }
}
