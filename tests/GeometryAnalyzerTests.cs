/*
 * Checks the longitudinal rip-cut parsers against a simple box beam whose bounding planes come
 * from the same face collector and plane parser used in production. The face-based
 * LongitudinalRipCutHundegerParser is fed a single cut face, and the outcome depends on whether
 * the cutting element's line runs along or across the beam. LongitudinalRipCutBtlParser has no cut
 * faces to read, so it is run inside a document transaction and compares the beam's current
 * bounding planes with BPInitial.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.Enums;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RipCuts;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.GeometryAnalyzer.GeometryParsers.Cuts;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Xunit;

namespace BrinoNo.Tests
{
    public class GeometryAnalyzerTests
    {
        /// <summary>
        /// Minimal IParsedElement that the parsers read. Doc follows E, so it stays null until a
        /// test sets E. BP and BPInitial start as the same object, and only the Btl test makes them
        /// differ.
        /// </summary>
        private class ParsedBeam : IParsedElement
        {
            public Element E { get; set; }
            public Document Doc => E?.Document;
            public FrameVectorBase PV { get; set; }
            public BoundingPlanes BP { get; set; }
            public BoundingPlanes BPInitial { get; set; }
        }

        // A beam 10 long along X, 1 wide along Y, 2 high along Z, read through the parser's own collectors.
        private static ParsedBeam Beam()
        {
            // The box runs from the origin to (10, 1, 2), so its faces lie on x 0/10, y 0/1 and z
            // 0/2, and the rip points below are given in those coordinates.
            var faces = new SimpleFaceInfoCollectorFromSolids().Provide(new List<Solid> { Solid.CreateBox(XYZ.Zero, new XYZ(10, 1, 2)) });
            var pv = FrameVectorBase.Create(XYZ.BasisY.Negate(), XYZ.BasisX, XYZ.BasisZ);
            var bp = new BoundingPlanesParser().Parse(pv, faces, Transform.Identity);
            return new ParsedBeam { PV = pv, BP = bp, BPInitial = bp };
        }

        // The rip face runs along the beam from (y 1, z 1.5) to (y 0.75, z 2), taking off the top-back edge.
        private static CutInfo TopBackRip(XYZ cuttingElementEnd) => new CutInfo
        {
            Type = CutType.LongitudinalRipCut,
            CuttingElement = new Element { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, cuttingElementEnd)) },
            CutFaces = new List<FaceInfo>
            {
                new FaceInfo(new PlanarFace(new[] { new XYZ(0, 1, 1.5), new XYZ(0, 0.75, 2), new XYZ(10, 0.75, 2), new XYZ(10, 1, 1.5) }))
            }
        };

        [Fact]
        public void HundegerRipCut_OneFace_GivesPositionDepthAngleAndReferenceDistance()
        {
            // Both constructor arguments are null, so this test relies on the one-face path using
            // neither of them. The cutting element's line runs from the origin to (10, 0, 0),
            // parallel to the beam's length.
            var cuts = new LongitudinalRipCutHundegerParser(null, null).Calculate(Beam(), TopBackRip(new XYZ(10, 0, 0)));

            var rip = Assert.IsType<RipCut>(Assert.Single(cuts));
            Assert.Equal(CutPosition.Back, rip.Position);
            // The rip edge falls 0.25 in y (1 to 0.75) while it rises 0.5 in z (1.5 to 2), so the
            // depth is the edge length, sqrt(0.0625 + 0.25) ≈ 0.559. The angle is atan(0.25 / 0.5)
            // = atan(0.5) ≈ 0.464 rad.
            Assert.Equal(Math.Sqrt(0.25 * 0.25 + 0.5 * 0.5), rip.Depth, 9);
            Assert.Equal(0.75, rip.DistanceFromReferenceSide, 9);
            Assert.Equal(Math.Atan(0.5), rip.Angle, 9);
        }

        [Fact]
        public void HundegerRipCut_CuttingElementAcrossTheBeam_GivesNoCut()
        {
            // The same face, but the cutting element's line now runs along Y across the beam, and
            // the parser is expected to return an empty list instead of a cut.
            Assert.Empty(new LongitudinalRipCutHundegerParser(null, null).Calculate(Beam(), TopBackRip(new XYZ(0, 1, 0))));
        }

        [Fact]
        public void BtlRipCut_NoCutFaces_ComparesTheBeamWithoutTheCuttingElementAndKeepsASquareAngle()
        {
            // The Btl parser reaches the model through a DocumentContainer built from a
            // UIApplication, so the application must be activated on this document before the
            // parser is created.
            var doc = new Document();
            var application = new Application();
            application.Activate(doc);
            ParsedBeam beam = Beam();
            // As cut, the beam is 0.75 deep; without the cutting element it is the full 1.
            beam.BPInitial = new BoundingPlanesParser().Parse(beam.PV,
                new SimpleFaceInfoCollectorFromSolids().Provide(new List<Solid> { Solid.CreateBox(XYZ.Zero, new XYZ(10, 0.75, 2)) }), Transform.Identity);
            List<ICut> cuts;
            using (var t = new Transaction(doc, "parse"))
            {
                t.Start();
                // The beam element and the cutting element are added inside the open transaction,
                // and the parser is also run before Commit, so everything it touches happens
                // within that transaction.
                beam.E = doc.AddElement(new Element());
                beam.E.GeometryObjects.Add(Solid.CreateBox(XYZ.Zero, new XYZ(10, 1, 2)));
                var cut = new CutInfo
                {
                    Type = CutType.LongitudinalRipCut,
                    CuttingElement = doc.AddElement(new Element { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) }),
                    CutFaces = new List<FaceInfo>()
                };
                cuts = new LongitudinalRipCutBtlParser(new DocumentContainer(new UIApplication(application))).Calculate(beam, cut);
                t.Commit();
            }

            var rip = Assert.IsType<RipCut>(Assert.Single(cuts));
            Assert.Equal(Math.PI / 2.0, rip.Angle, 9);
            // With no cut faces, the depth removed is the difference between the initial and
            // current bounding planes: 1 − 0.75 = 0.25. The angle stays at π/2.
            Assert.Equal(0.25, rip.DistanceFromReferenceSide, 9);
        }
    }
}
