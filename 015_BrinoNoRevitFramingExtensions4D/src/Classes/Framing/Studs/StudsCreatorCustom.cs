using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Places a wall frame's studs.
    /// </summary>
    public interface IStudsCreator
    {
    }

    /// <summary>
    /// Places the studs of a frame by its custom stud blocks, clear of the frame's boxes.
    /// </summary>
    public class StudsCreatorCustom : IStudsCreator
    {
        public StudsCreatorCustom(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            FrameManager = frameManager;
            FrameBoxes = frameBoxes;
        }

        public WallFramingManager FrameManager { get; }

        public FrameBoxes FrameBoxes { get; }
    }

    /// <summary>
    /// The boxes (openings, protected zones) a frame's studs keep out of.
    /// </summary>
    public class FrameBoxes
    {
        public List<Outline> Boxes { get; set; } = new List<Outline>();
    }
}
