/*
 * Named positions on a framing member or host; the eighteen members take values 0 to 17 in
 * declared order, so inserting one renumbers those after it.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum Location
    {
        Left,
        Right,
        Top,
        Bottom,
        Front,
        Back,
        TopJoists,
        BottomJoists,
        RightJoists,
        LeftFace,
        RightFace,
        UpFace,
        DownFace,
        FacingFace,
        FacingBackFace,
        UpLeft,
        UpRight,
        DownRight
    }
}
