/*
 * Declares the one call that measures an element's faces for dimensioning.
 */
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public interface IElementMeasurer
    {
        FacesMeasurement Measure(Element element);
    }
}
