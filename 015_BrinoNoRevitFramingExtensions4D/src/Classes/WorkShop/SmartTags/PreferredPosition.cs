/*
 * Holds the placement settings that one rule uses in one view type. The members marked XmlIgnore
 * serve only for display and are not saved with the rule.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// Where a tag goes on its element, the extra offsets in feet, and how overlaps with other tags
    /// are avoided.
    /// </summary>
    public class PreferredPosition
    {
        /// <summary>
        /// Backing flag for VerticalOffsetByElementFaceVisibility; it is false by default, so the
        /// field starts collapsed.
        /// </summary>
        private bool _verticalOffsetByElementFaceShown;

        public TagginRulePositionHorizontal TagginRulePositionHorizontal { get; set; }

        public TagginRulePositionVertical TagginRulePositionVertical { get; set; }

        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }

        public double VerticalOffsetByElementFace { get; set; }

        public bool AvoidTagOverlap { get; set; }

        public TagginRuleAvoidTagOverlap TagginRuleAvoidTagOverlap { get; set; }

        /// <summary>
        /// Only Visible and Collapsed survive a round trip: setting Hidden clears the flag, and the
        /// property then reads back as Collapsed.
        /// </summary>
        [XmlIgnore]
        public Visibility VerticalOffsetByElementFaceVisibility
        {
            get => _verticalOffsetByElementFaceShown ? Visibility.Visible : Visibility.Collapsed;
            set => _verticalOffsetByElementFaceShown = value == Visibility.Visible;
        }

        /// <summary>
        /// These two choice lists are not saved and stay null until a caller fills them.
        /// </summary>
        [XmlIgnore]
        public Dictionary<TagginRulePositionHorizontal, string> TagginRulePositionHorizontalValues { get; set; }

        [XmlIgnore]
        public Dictionary<TagginRulePositionVertical, string> TagginRulePositionVerticalValues { get; set; }
    }
}
