/*
 * Holds the settings for one part connection: extension, gap, placement flags and an optional
 * split position, given either as a stud number or as an offset from the end. A nonzero stud
 * number takes precedence, so the offset then counts as unset and its input is reported as
 * disabled.
 */
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using BrinoNo.Utilities;
using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartConnectionSettings : UiGroupCaption
    {
        private int _splitAtStudPossition = 0;
        [System.Xml.Serialization.XmlIgnore]
        public string DisplayName { get; set; } = "";

        public double PartExtension { get; set; }
        /// <summary>
        /// Raising the change for IsSplitWithOffsetFromEndEnabled keeps a bound offset field's
        /// enabled state in step with this value.
        /// </summary>
        public int SplitAtStudPossition { get => _splitAtStudPossition; set { _splitAtStudPossition = value; OnPropertyChanged("IsSplitWithOffsetFromEndEnabled"); } }
        public double Gap { get; set; }
        public bool BuildInPlace { get; set; }
        public bool ConnectToLinkedWall { get; set; }
        public bool Excluded { get; set; }

        public double SplitWithOffsetFromEnd { get; set; }
        public bool IsSplitWithOffsetFromEndEnabled { get { return !HasPreDefinedSplitPositionByStudNumber(); } }
        public PartConnectionSettings()
		{

		}
        public bool HasPreDefinedSplitPositionByStudNumberOrOffset()
        {
            return HasPreDefinedSplitPositionByStudNumber() || HasPreDefinedSplitPositionWithOffsetFromEnd();
        }
        public bool HasPreDefinedSplitPositionByStudNumber()
        {
            return SplitAtStudPossition != 0;
        }
        public bool HasPreDefinedSplitPositionWithOffsetFromEnd()
        {
            // The offset must be greater than zero to count. Example: stud 0 and offset 150 give
            // true, while stud 3 and offset 150 give false.
            return !HasPreDefinedSplitPositionByStudNumber() && DoubleUtilities.IsMoreAndNotEqual(SplitWithOffsetFromEnd, 0);
        }
    }
}
