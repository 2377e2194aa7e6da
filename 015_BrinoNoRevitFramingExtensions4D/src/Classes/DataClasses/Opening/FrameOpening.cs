using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// An opening of a frame with the king studs that stand at its sides.
    /// </summary>
    public class FrameOpening
    {
        public List<ElementId> KingBeamIds { get; set; } = new List<ElementId>();

        public List<FamilyInstance> GetKingBeams(Document doc)
        {
            return KingBeamIds.Select(doc.GetElement).OfType<FamilyInstance>().ToList();
        }
    }
}
