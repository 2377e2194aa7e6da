/*
 * Wraps the two sheet layout direction enums so that lists show their localized names and a holder
 * can keep the offered values beside the chosen one. XML serialization writes only the selected
 * value; the offered list is ignored and comes back empty after loading.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using static BrinoNo.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig.SmartViewSheetViewEnums;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    public class LayoutDirectionHorizontal
    {
        public SheetViewLayoutRuleDirectionHorizontal ValueEnum { get; set; }

        /// <summary>
        /// Looks up the localized text keyed by the member's name, e.g. "Left2Right".
        /// </summary>
        public override string ToString()
        {
            return Ac.Mui.Localization.GetString(ValueEnum.ToString());
        }
    }

    public class LayoutDirectionVertical
    {
        public SheetViewLayoutRuleDirectionVertical ValueEnum { get; set; }

        public override string ToString()
        {
            return Ac.Mui.Localization.GetString(ValueEnum.ToString());
        }
    }

    /// <summary>
    /// The horizontal directions offered and the one chosen.
    /// </summary>
    public class LayoutDirectionHorizontalHolder
    {
        /// <summary>
        /// Not serialized, so it holds only what code adds after construction or loading.
        /// </summary>
        [XmlIgnore]
        public List<LayoutDirectionHorizontal> AllValues { get; set; } = new List<LayoutDirectionHorizontal>();

        /// <summary>
        /// Null until chosen; after deserialization it is a new object, not one of the items in
        /// AllValues.
        /// </summary>
        public LayoutDirectionHorizontal SelectedValue { get; set; }
    }

    /// <summary>
    /// The vertical directions offered and the one chosen.
    /// </summary>
    public class LayoutDirectionVerticalHolder
    {
        [XmlIgnore]
        public List<LayoutDirectionVertical> AllValues { get; set; } = new List<LayoutDirectionVertical>();

        public LayoutDirectionVertical SelectedValue { get; set; }
    }
}
