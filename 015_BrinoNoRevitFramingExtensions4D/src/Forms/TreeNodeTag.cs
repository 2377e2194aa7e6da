namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The tags of the framing settings tabs and the keys of their preview pictures.
    /// </summary>
    public enum TreeNodeTag
    {
        Bridging,
        NoggingNotAlternating,
        Bottom_Plate_Cut,
        Bottom_Plate__Not_Cut,
        LogOpeningFrame,
        LogWallFraming_Bottom_Plate_Cut,
        SidingWallFrame,
        FlooringWallFrame,
        VerticalSidingWallFrame,
        VerticalSidingOpeningFrame,
        VerticalSidingWallFraming_Bottom_Plate_Cut,
        BattenWallFrame,
        BattenOpeningFrame,
        BattenFreeEnd,
        HorizontalNailerWallFrame,
        DetailsOnHorElements,
        DetailsOnStud,
        VerHoleElements,
        HorAdditionalElements,
        AdditionalDetails
    }
}
