/*
 * Adapts a Revit RoomTag to the same ITagElement interface, going through its SpatialElementTag
 * base for leader, head position and orientation. The leader end condition cannot be changed here:
 * the getter always reports Attached and the setter discards the value. Orientation is cast
 * between int and SpatialElementTagOrientation.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

internal class TagRoom : ITagElement
{
    private RoomTag _rt;

    public Element GetElement() => this._rt;

    public TagRoom(RoomTag rt) => this._rt = rt;

    public bool HasLeader
    {
      get => ((SpatialElementTag) this._rt).HasLeader;
      set => ((SpatialElementTag) this._rt).HasLeader = value;
    }

    public LeaderEndCondition LeaderEndCondition
    {
      get => LeaderEndCondition.Attached;
      set
      {
      }
    }

    public XYZ TagHeadPosition
    {
      get => ((SpatialElementTag) this._rt).TagHeadPosition;
      set => ((SpatialElementTag) this._rt).TagHeadPosition = value;
    }

    public int TagOrientation
    {
      get => (int) ((SpatialElementTag) this._rt).TagOrientation;
      set => ((SpatialElementTag) this._rt).TagOrientation = (SpatialElementTagOrientation) value;
    }

    public ElementId ChangeTypeId(ElementId typeId) => this._rt.ChangeTypeId(typeId);

    public BoundingBoxXYZ get_BoundingBox(View v) => this._rt.get_BoundingBox(v);
}
