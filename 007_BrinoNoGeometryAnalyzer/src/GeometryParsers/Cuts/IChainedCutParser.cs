/*
 * Declares one node of a linked list of cut parsers: a test over an element and its cut info, a
 * parser to run, and a reference to the next node.
 */
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using BrinoNo.GeometryAnalyzer.Models;
using System;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.Cuts
{
    public interface IChainedCutParser
    {
        Func<IParsedElement, CutInfo, bool> Predicate { get; set; }
        IChainedCutParser Next { get; set; }
        ICutParser CutParser { get; set; }
        List<ICut> Calculate(IParsedElement beam, CutInfo cutInfo);
    }
}
