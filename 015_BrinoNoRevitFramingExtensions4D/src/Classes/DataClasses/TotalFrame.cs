using System.Collections.Generic;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The frame of one layer of a frame host.
    /// </summary>
    public class TotalFrame
    {
        public List<FrameOpening> FrameOpenings { get; set; } = new List<FrameOpening>();
    }
}
