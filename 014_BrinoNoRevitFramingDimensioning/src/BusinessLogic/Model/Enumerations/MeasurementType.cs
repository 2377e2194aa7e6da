namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// What a dimension of an element measures: its extent along the view's right or up direction,
    /// its length, its diagonal across or the total diagonal.
    /// </summary>
    public enum MeasurementType
    {
        Horizontal,
        Vertical,
        Length,
        DiagonalAcross,
        TotalDiagonal
    }
}
