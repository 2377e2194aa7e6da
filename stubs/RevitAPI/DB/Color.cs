// Stand-in for Revit's Autodesk.Revit.DB.Color: a red, green, blue colour.
namespace Autodesk.Revit.DB
{
    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; set; }

        public byte Green { get; set; }

        public byte Blue { get; set; }

        public override bool Equals(object obj) => obj is Color c && c.Red == Red && c.Green == Green && c.Blue == Blue;

        public override int GetHashCode() => (Red << 16) | (Green << 8) | Blue;
    }
}
