/*
 * Adapts a Revit IndependentTag to the ITagElement interface used by the tag overlap code, passing
 * each member straight through to the wrapped tag. TagOrientation is exposed as an int and
 * converted to and from Revit's TagOrientation enum by a plain numeric cast.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap;
using Autodesk.Revit.DB;

internal class TagIndependent : ITagElement
{
    private IndependentTag _it;

    public Element GetElement() => this._it;

    public TagIndependent(IndependentTag it) => this._it = it;

    public bool HasLeader
    {
      get => this._it.HasLeader;
      set => this._it.HasLeader = value;
    }

    public LeaderEndCondition LeaderEndCondition
    {
      get => this._it.LeaderEndCondition;
      set => this._it.LeaderEndCondition = value;
    }

    public XYZ TagHeadPosition
    {
      get => this._it.TagHeadPosition;
      set => this._it.TagHeadPosition = value;
    }

    public int TagOrientation
    {
      get => (int) this._it.TagOrientation;
      set => this._it.TagOrientation = (Autodesk.Revit.DB.TagOrientation) value;
    }

    public ElementId ChangeTypeId(ElementId typeId) => this._it.ChangeTypeId(typeId);

    public BoundingBoxXYZ get_BoundingBox(View v) => this._it.get_BoundingBox(v);
}
