/*
 * Per-configuration record of last used numbers keyed by string, with a tag that each new instance
 * generates unless it is overwritten.
 */
using System;
using BrinoNo.Utilities.SerializationUtils;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance
{
    public class SMOneByOneLastConfigNumber
    {
        public string ConfigurationGUID { get; set; }
        public string LastConfigNumberGUID { get; set; } = Guid.NewGuid().ToString();

        public SerializableDictionary<string, int> LastNumbers { get; set; } = new SerializableDictionary<string, int>();
    }
}
