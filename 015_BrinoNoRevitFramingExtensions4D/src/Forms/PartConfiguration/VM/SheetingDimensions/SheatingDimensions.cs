/*
 * Stores sheet sizes for vertical and horizontal sheathing and checks whether a piece fits a sheet
 * in either orientation. SheetDimensions can report its width and length swapped without changing
 * what is stored. InitDisplayAttributes fills in the captions and image keys used when these items
 * are shown.
 */
using Ac.Mui;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using BrinoNo.Utilities;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions
{
    public class SheatingDimensions
    {

        private SheetDimensions vertical = new SheetDimensions();
        private SheetDimensions horizontal = new SheetDimensions();
        public SheatingDimensions() { }

        public SheetDimensions Vertical { get => vertical; set => vertical = value; }
        public SheetDimensions Horizontal { get => horizontal; set => horizontal = value; }

        /// <summary>
        /// When isPart is true, the shorter captions replace the sheathing ones. The keys "1" and
        /// "2" become image file name suffixes when MouseMoveChangeImageTabBase receives one of
        /// these items on mouse enter. The secondary key is cleared, so the 3D image falls back to
        /// its default.
        /// </summary>
        public void InitDisplayAttributes(bool isPart)
        {
            Horizontal.DisplayName = Localization.GetString("globalCaptionHorizontalSheating");
            if (isPart) { Horizontal.DisplayName = Localization.GetString("globalCaptionHorizontal"); }
            Horizontal.DisplayImage = "2";
            Horizontal.DisplayImageSecondary = "";
            Vertical.DisplayName = Localization.GetString("globalCaptionVerticalSheating");
            if (isPart) { Vertical.DisplayName = Localization.GetString("globalCaptionVertical"); }
            Vertical.DisplayImage = "1";
            Vertical.DisplayImageSecondary = "";
        }
    }

    public class SheetDimensions : UiGroupCaption
    {
        private double width = 0;
        private double length = 0;
        private bool dimensionsFliped = false;
        public SheetDimensions() { }

        /// <summary>
        /// While flipped, Width returns the stored length. The setter always writes the stored
        /// width, so setting Width while flipped changes what Length returns.
        /// </summary>
        public double Width { 
            get 
            {
                if (dimensionsFliped)
                {
                    return length;
                }
                return width;
            } 
            set { width = value; } 
        }
        [System.Xml.Serialization.XmlIgnore]
        public double Height { get; set; }
        public double Length
        {
            get 
            {
                if (dimensionsFliped)
                {
                    return width;
                }
                return length; 
            }
            set { length = value; }
        }

        internal void Flip(bool flip)
        {
            dimensionsFliped = flip;
        }

        /// <summary>
        /// Returns true if d1 by d2 fits within Length by Width in either rotation, using the
        /// tolerant comparison. Example: with Length 2500 and Width 1250, d1 1200 and d2 2400 fail
        /// the first check (2400 &gt; 1250) but pass the second.
        /// </summary>
        internal bool AllowsDimensions(double d1, double d2)
        {
            if (DoubleUtilities.IsLessOrEqual(d1, this.Length))
            {
                if (DoubleUtilities.IsLessOrEqual(d2, this.Width))
                {
                    return true;
                }
            }
            if (DoubleUtilities.IsLessOrEqual(d1, this.Width))
            {
                if (DoubleUtilities.IsLessOrEqual(d2, this.Length))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
