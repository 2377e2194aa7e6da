/*
 * Gets the element's geometry with default options, lets the caller's selector pick solids from it
 * and moves them by the transform, unless it is missing or the identity.
 */
using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Reads the element's solids as the model shows them, with joins and cuts applied.
    /// </summary>
    public class JoinedSolidExtractor : ISolidExtractor
    {
        public List<Solid> Get(Element e, Transform transform, Func<GeometryElement, List<Solid>> solidsSelector)
        {
            // A null element also gives null geometry here, so it ends in the empty list too.
            GeometryElement geometry = e?.get_Geometry(new Options());
            if (geometry == null)
            {
                return new List<Solid>();
            }

            // A selector that returns null counts as finding no solids.
            List<Solid> solids = solidsSelector(geometry) ?? new List<Solid>();

            if (transform == null || transform.IsIdentity)
            {
                return solids;
            }

            return solids.Select(s => SolidUtils.CreateTransformed(s, transform)).ToList();
        }
    }
}
