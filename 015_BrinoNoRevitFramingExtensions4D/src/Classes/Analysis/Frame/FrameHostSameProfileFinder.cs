using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    public static class FrameHostSameProfileFinder
    {
        private const double Tolerance = 1e-4;

        /// <summary>
        /// The elements of the host's category whose size signature (the sorted distances between
        /// their edge points) is the host's, the host among them.
        /// </summary>
        public static List<Element> SViewsFindWithSameProfile(UIDocument uiDoc, ElementId hostId, List<Element> allElements,
            Dictionary<ElementId, List<double>> signatures)
        {
            var host = uiDoc.Document.GetElement(hostId);
            if (host == null || !signatures.TryGetValue(hostId, out List<double> hostSignature))
            {
                return new List<Element>();
            }
            return allElements.Where(x => x.Category?.Id == host.Category?.Id
                    && signatures.TryGetValue(x.Id, out List<double> signature)
                    && signature.Count == hostSignature.Count
                    && signature.Zip(hostSignature, (a, b) => Math.Abs(a - b) <= Tolerance).All(y => y))
                .ToList();
        }
    }
}
