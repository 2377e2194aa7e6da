/*
 * Numbers framing elements in sequence from a start value, ordered by the start points of their
 * location curves along a left direction and then a top direction. It then gives each opening's
 * king beams consecutive numbers. Both passes change the same list of mutable ElementAndNumber
 * objects, so each shift sees the ones made before it.
 */
using BrinoNo.Geometry;
using BrinoNo.Geometry.Comparers;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Connections;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    public class NumberByLeftThenByTopSpecialCaseKings : INumberingStrategy
    {
        /// <summary>
        /// Comparer direction for the primary ordering; points that tie on it are ordered by
        /// _topDirection.
        /// </summary>
        private readonly XYZ _leftDirection;
        private readonly XYZ _topDirection;
        /// <summary>
        /// Source of the openings whose king beams are grouped; _doc is handed to GetKingBeams.
        /// </summary>
        private TotalFrame _frame;
        private Document _doc;

        public NumberByLeftThenByTopSpecialCaseKings(TotalFrame frame, Document doc, XYZ leftDirection, XYZ topDirection)
        {
            _doc = doc;
            _frame = frame;
            _leftDirection = leftDirection;
            _topDirection = topDirection;
        }

        public IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber)
        {
            // Elements with a null start point are dropped and get no number. startNumber is
            // incremented inside the lambda and ToList runs it once, so three sorted elements with
            // startNumber 10 get 10, 11 and 12.
            var numeratedElements = elements
                .Select(x => new { Point = LocationUtils.GetLocationCurvesStartPoint(x), Element = x })
                .Where(x => x.Point != null)
                .OrderBy(x => x.Point, new XYZ_ByDirectionComparer(_leftDirection))
                .ThenBy(x => x.Point, new XYZ_ByDirectionComparer(_topDirection))
                .Select(x => new ElementAndNumber(x.Element, startNumber++))
                .ToList();

            try
            {
                // One id sequence per opening. If _frame or its openings are null, this is null,
                // the foreach throws, and the catch returns the numbering from the sort unchanged.
                var kingIdsInCurrenFrameByOpening = _frame?.FrameOpenings?
                    .Select(x => x.GetKingBeams(_doc).Select(y => y.Id))
                    .ToList();

                foreach (var kingByOpening in kingIdsInCurrenFrameByOpening)
                {
                    // Sorting by the current number makes kings[i - 1] the nearest lower king of
                    // this opening.
                    var kings = numeratedElements.FindAll(x => kingByOpening.Contains(x.Element.Id))
                        .OrderBy(x => x.NumberInt)
                        .ToList();

                    if (kings.Any())
                    {
                        // The first king keeps its number, and each later king is pulled down next
                        // to the one before it.
                        for (int i = 1; i < kings.Count; i++)
                        {
                            // Example: kings numbered 4 and 7. The members numbered 5 and 6 go
                            // up by one to 6 and 7, and the second king is then set to 5.
                            if (kings[i - 1].NumberInt + 1 != kings[i].NumberInt)
                            {
                                IncrementNumberByOneFromNumber(numeratedElements, kings[i - 1].NumberInt, kings[i].NumberInt);
                                kings[i].NumberInt = kings[i - 1].NumberInt + 1;
                                kings[i].Number = kings[i].NumberInt.ToString();
                            }
                        }
                    }
                }
            }
            catch { }

            return numeratedElements;
        }

        /// <summary>
        /// Moves every element numbered above the given number and below upTo up by one, keeping
        /// both the int and its string form in step.
        /// </summary>
        private void IncrementNumberByOneFromNumber(List<ElementAndNumber> numberedElements, int number, int upTo)
        {
            foreach (var element in numberedElements)
            {
                if (element.NumberInt > number && element.NumberInt < upTo)
                {
                    element.NumberInt++;
                    element.Number = element.NumberInt.ToString();
                }
            }
        }
    }
}
