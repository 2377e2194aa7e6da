/*
 * Holds the marking and printing options of one naming rule on top of NamingRule, as on/off flags
 * and LayoutMarkingSideEnum side choices. The accessors only store and return values, with no
 * checks or side effects, so properties can be set in any order. The XmlSerialization attribute
 * marks ProjectionSides to be skipped, so with XmlSerializer every other public read-write
 * property here is saved and restored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    /// <summary>
    /// Code that references this class still compiles and runs, but gets an obsolete warning
    /// pointing to the replacement type.
    /// </summary>
    [Obsolete("For new items with marking rules use NamingRuleByParameterCommon")]
    public class NamingRuleCommon : NamingRule, INotifyPropertyChanged
    {
        /// <summary>
        /// Four flags start true (this one, PrintMembersPositions,
        /// IncludeRotatedPrintElementPositions, IncludeWithCutEndsPrintElementPositions); the other
        /// flags start false.
        /// </summary>
        public bool MarkMembers { get; set; } = true;
        public bool MarkPositionMembers { get; set; }
        private bool _enableMarkPositionMembers = true;
        public bool EnableMarkPositionMembers
        {
            get { return true; }
            set
            {
                _enableMarkPositionMembers = value;
            }
        }
        public bool PrintMembersPositions { get; set; } = true;
        public bool PrintMembersPositionsProjectedToSide { get; set; }
        public bool PrintDetailPositionLines { get; set; }
        public bool IncludeRotatedPrintElementPositions { get; set; } = true;
        public bool IncludeWithCutEndsPrintElementPositions { get; set; } = true;
        /// <summary>
        /// Every side setting in this class, including this one, starts at Outer until a setter
        /// replaces it.
        /// </summary>
        private LayoutMarkingSideEnum _membersPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
        public LayoutMarkingSideEnum MembersPositionsProjectedToSide
        {
            get { return _membersPositionsProjectedToSide; }
            set
            {
                _membersPositionsProjectedToSide = value;
            }
        }
        /// <summary>
        /// Left and right positions each have their own flag and their own target side below, so
        /// the two can project to different sides.
        /// </summary>
        public bool ProjectMembersLeftSidePositionsToSide { get; set; }
        public bool ProjectMembersRightSidePositionsToSide { get; set; }
        private LayoutMarkingSideEnum _membersLeftPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
        public LayoutMarkingSideEnum MembersLeftPositionsProjectedToSide
        {
            get { return _membersLeftPositionsProjectedToSide; }
            set
            {
                _membersLeftPositionsProjectedToSide = value;
            }
        }
        private LayoutMarkingSideEnum _membersRightPositionsProjectedToSide = LayoutMarkingSideEnum.Outer;
        public LayoutMarkingSideEnum MembersRightPositionsProjectedToSide
        {
            get { return _membersRightPositionsProjectedToSide; }
            set
            {
                _membersRightPositionsProjectedToSide = value;
            }
        }

        private LayoutMarkingSideEnum _markingSide = LayoutMarkingSideEnum.Outer;
        public LayoutMarkingSideEnum MarkingSide
        {
            get { return _markingSide; }
            set
            {
                _markingSide = value;
            }
        }
        private LayoutMarkingSideEnum _markPositionSide = LayoutMarkingSideEnum.Outer;
        public LayoutMarkingSideEnum MarkPositionSide
        {
            get { return _markPositionSide; }
            set
            {
                _markPositionSide = value;
            }
        }
        public bool PrintSidePositionArrows { get; set; }
        public bool MoveOverlappingPositionMarks { get; set; }

        /// <summary>
        /// Each instance gets its own two-item list, Outer then Inner.
        /// </summary>
        private List<LayoutMarkingSideEnum> _projectionSides = new List<LayoutMarkingSideEnum>()
            { LayoutMarkingSideEnum.Outer, LayoutMarkingSideEnum.Inner };

        /// <summary>
        /// XmlSerializer neither writes nor reads this property, so a deserialized object keeps the
        /// default Outer and Inner list.
        /// </summary>
        [XmlIgnore]
        public List<LayoutMarkingSideEnum> ProjectionSides
        {
            get { return _projectionSides; }
            set
            {
                // The caller's list reference is stored, so later changes the caller makes to that
                // list show up here.
                _projectionSides = value;
            }
        }
    }
}
