namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class Measurement
    {
    }
}
