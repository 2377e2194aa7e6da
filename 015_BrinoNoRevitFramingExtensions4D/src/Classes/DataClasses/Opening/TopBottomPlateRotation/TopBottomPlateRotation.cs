namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TopBottomPlateRotation
{
    /// <summary>
    /// How members on a frame's right side are turned to face the same way as the left's.
    /// </summary>
    public enum RightSideRotateType
    {
        None,
        Flip,
        Rotate,
        DoNotRotate
    }

    /// <summary>
    /// How plates are turned to lie on the host's sloped face.
    /// </summary>
    public enum TopBottomPlateOnFacePlaneRotation
    {
        None
    }
}
