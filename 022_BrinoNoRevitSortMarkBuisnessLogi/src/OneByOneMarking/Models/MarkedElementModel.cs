/*
 * Holds an Element, a ParamInfo and a mark string as settable properties, with no logic.
 */
using BrinoNo.BimCore.Models.Parameters;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Models
{
    public class MarkedElementModel
    {
        public Element E { get; set; }
        public ParamInfo PI { get; set; }
        public string Mark { get; set; }
    }
}
