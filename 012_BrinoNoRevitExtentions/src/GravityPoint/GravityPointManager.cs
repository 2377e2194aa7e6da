/*
 * Finds an element's centre of gravity as the volume-weighted mean of its solids' centroids, with
 * solids collected recursively from nested geometry instances. CalculateGravityPoint first asks
 * the caller's predicate whether the element counts, then sums the solid volumes. When there is no
 * volume it optionally appends an error tuple to the caller's list and returns null; otherwise it
 * returns the point together with the total volume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.GravityPoint
{
    /// <summary>
    /// The centre of gravity of an element: the centroids of its solids weighted by their volumes.
    /// </summary>
    public class GravityPointManager
    {
        public const string GravityPointFamilyName = "GravityPoint";

        public enum GravityPointMissinCommponent
        {
            Geometry
        }

        public class GravityPointErroLogItemTextData
        {
            public GravityPointErroLogItemTextData(string text)
            {
                Text = text;
            }

            public string Text { get; }
        }

        public class GravityPointData
        {
            public XYZ Point { get; set; }

            public double Volume { get; set; }
        }

        /// <summary>
        /// True for a placed gravity point marker, an instance of the gravity point family.
        /// </summary>
        public static bool IsElementPelreLiaGravityPoint(Element element)
        {
            // Matches by the type's family name only; an instance without a symbol is not a
            // marker.
            return element is FamilyInstance familyInstance && familyInstance.Symbol?.FamilyName == GravityPointFamilyName;
        }

        public GravityPointData CalculateGravityPoint(Document doc, string transactionName, bool reportMissing, Element element,
            ref List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>> errors,
            Func<Element, bool> isElementAllowed)
        {
            if (element == null || !isElementAllowed(element))
            {
                return null;
            }
            List<Solid> solids = GetSolids(element.get_Geometry(new Options()));
            double volume = solids.Sum(s => s.Volume);
            // An element with no solids sums to zero, so this check also keeps the division below
            // from running on zero volume.
            if (volume <= 0)
            {
                if (reportMissing)
                {
                    errors.Add(Tuple.Create(element.Id, element, GravityPointMissinCommponent.Geometry,
                        new GravityPointErroLogItemTextData(transactionName + ": " + element.Name)));
                }
                return null;
            }
            XYZ moment = XYZ.Zero;
            // Example: volumes 1 and 3 with centroids at x 0 and x 4 give a moment of 12 in x, and
            // dividing by the total volume of 4 gives x 3.
            foreach (Solid solid in solids)
            {
                moment += solid.ComputeCentroid() * solid.Volume;
            }
            return new GravityPointData { Point = moment / volume, Volume = volume };
        }

        private static List<Solid> GetSolids(GeometryElement geometry)
        {
            var solids = new List<Solid>();
            if (geometry == null)
            {
                return solids;
            }
            foreach (GeometryObject geometryObject in geometry)
            {
                // Zero-volume solids are skipped, so they add no weight and no centroid.
                if (geometryObject is Solid solid && solid.Volume > 0)
                {
                    solids.Add(solid);
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    // Nested family geometry is read in its placed position and flattened into the
                    // same list.
                    solids.AddRange(GetSolids(instance.GetInstanceGeometry()));
                }
            }
            return solids;
        }
    }
}
