using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Reads an element's solids, picked from its geometry by solidsSelector and moved by transform.
    /// </summary>
    public interface ISolidExtractor
    {
        List<Solid> Get(Element e, Transform transform, Func<GeometryElement, List<Solid>> solidsSelector);
    }
}
