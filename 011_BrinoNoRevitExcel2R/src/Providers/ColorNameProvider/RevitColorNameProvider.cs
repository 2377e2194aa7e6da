/*
 * Builds a display name from a Revit colour's channels; for example, red 255, green 0 and blue 128
 * give "RGB 255-0-128".
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;
namespace BrinoNo.Revit.Excel2R.Providers.ColorNameProvider
{
    public class RevitColorNameProvider : IValueProvider<Color, string>
    {
        public string Provide(Color color)
        {
            return "RGB " + color.Red + "-" + color.Green + "-" + color.Blue;
        }
    }
}
