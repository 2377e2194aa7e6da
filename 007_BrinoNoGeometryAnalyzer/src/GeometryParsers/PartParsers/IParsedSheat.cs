/*
 * Declares a parsed sheet element, which adds a profile contour, corner points relative to a
 * frame, and a list of cuts to the base element contract.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using BrinoNo.GeometryAnalyzer.Models;
using BrinoNo.GeometryAnalyzer.ValueObjects;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.PartParsers
{
    public interface IParsedSheat : IParsedElement
    {
        ProfileByVectors ProfileContour { get; set; }
        BoundaryPointsByFrame CornerPoints { get; set; }
        List<ICut> Cuts { get; set; }
    }
}
