/*
 * Declares the contract for turning a parsed element and its cut info into a list of cuts.
 */
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using BrinoNo.GeometryAnalyzer.Models;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.Cuts
{
    public interface ICutParser
    {
        List<ICut> Calculate(IParsedElement element, CutInfo cutInfo);
    }
}
