/*
 * Per-element record holding the configuration that numbered it, the assigned number and a
 * last-number tag.
 */
using System;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance
{
    public class SMOneByOneElementNumber
    {
        public string ConfigurationGUID { get; set; }
        public int AssignedNumber { get; set; }
        public string LastConfigNumberGUID { get; set; } = Guid.NewGuid().ToString();
    }
}
