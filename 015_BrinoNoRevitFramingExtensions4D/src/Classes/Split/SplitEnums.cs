namespace BrinoNo.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Which plates of a segment a split cuts: all of them, or the one its PlateNumber names.
    /// </summary>
    public enum SplitPlateTypes
    {
        All,
        OneWithNumber
    }

    /// <summary>
    /// Why a frame is split: at a T join, or at a stud the user picked for a top or bottom plate.
    /// </summary>
    public enum SplitReasons
    {
        TJoin,
        TopBottomPlateSplit
    }

    /// <summary>
    /// Which ends of a split plate are lengthened.
    /// </summary>
    public enum LengthenEndType
    {
        None,
        Start,
        End,
        Both
    }
}
