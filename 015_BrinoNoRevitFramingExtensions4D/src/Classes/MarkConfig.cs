using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The marks given to framing members, one per member role.
    /// </summary>
    public class MarkConfig
    {
        public List<StudMarkParameter> StudsMarkParameters { get; set; } = new List<StudMarkParameter>();
    }

    public class StudMarkParameter
    {
        public StudType StudType { get; set; }

        public string Mark { get; set; }
    }
}
