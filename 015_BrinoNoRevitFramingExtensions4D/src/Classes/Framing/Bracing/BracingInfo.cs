/*
 * Carries the options used when placing braces, such as corner and frame-support flags, cut
 * behaviour, offsets, search distance and angle limits. Defaults come from property initializers,
 * and the constructor then sets the group name and stud type. GetConfig returns such a freshly
 * built default instance.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingInfo : CommonTypeInfoBase, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        private string _groupName = "Bracing";

        public bool IsCornerBrace { get; set; }

        public bool IsFrameSupportBrace { get; set; } = false;


        public CornerBracePlacementType CornerBracePlacementType { get; set; }

        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToCenter;

        public bool UseMainTypes { get; set; } = false;

        public BridgingCutType CutTypeNogging { get; set; } = BridgingCutType.BridgingElementCutsOtherElements;

        public BridgingCutType CutType { get; set; } = BridgingCutType.BridgingElementCutsOtherElements;

        public double VerticalOffset { get; set; } = 0.0;

        public double HorizontalOffset { get; set; } = 0.0;

        public double MaxSearchDistance { get; set; } = 1.0;

        public bool InsertBraces { get; set; } = true;

        public bool ExternalSide { get; set; } = true;

        public bool BuildInPlace { get; set; } = false;

        /// <summary>
        /// 0.785398163 is π/4 to nine decimals, while CornerBraceSlope uses the full double value
        /// of the same constant.
        /// </summary>
        public double MinimumAngle { get; set; } = 0.785398163;

        public double MaximumAngle { get; set; } = 1.134464014;

        public bool CutTopBottomPlates { get; set; } = false;

        /// <summary>
        /// Left out of XML serialization. The INVALID initializer is always replaced by BracingStud
        /// in the constructor, so every new or XML-deserialized instance reports BracingStud unless
        /// it is changed later.
        /// </summary>
        [XmlIgnore]
        public StudType StudsType { get; set; } = StudType.INVALID;

        [XmlIgnore]
        public string TAG {
            get { return "Brace"; }
            set {; }
        }


        public double CornerBraceSlope { get; set; } = 0.7853981633974483;

        public string DisplayName { get; set; }


        public BracingInfo()
        {
            // Sets GroupName to "Bracing" on every new instance, including those created during
            // deserialization.
            GroupName = _groupName;
            StudsType = StudType.BracingStud;
        }


        /// <summary>
        /// Returns a separate instance on each call, so a caller can change it without affecting
        /// any other configuration.
        /// </summary>
        public static BracingInfo GetConfig()
        {
            return new BracingInfo();
        }

        public event PropertyChangedEventHandler PropertyChanged;

    }

}
