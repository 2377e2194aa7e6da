/*
 * Holds one tagging rule: an element category or a group id, a set of per-view tagging details,
 * and the option lists those details offer. A constructor fills the details, one per view type,
 * and then runs Initialize, which builds CommonSettings and loads the horizontal and vertical
 * position options into every detail. SetTagTypes later gives every detail the same list of tag
 * types, with a leading "None" entry, and asks each to check its tag family. The Name caption, the
 * position options and the face-offset visibility all come from Category, falling back to GroupId
 * when Category is -1. A static map and a static list translate element categories into tag
 * categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ac.Mui;
using Ac.WpfControls;
using BrinoNo.CollectionExtensions;
using BrinoNo.Revit.Extentions.Common.Enums;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class TaggingRule : IRuleTaggingMeasure
    {
        /// <summary>
        /// Backing field for TaggingDetails; stays null until a non-null array is assigned.
        /// </summary>
        private TaggingDetails[] _taggingDetails;

        public Guid ID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Throws through LINQ if elementViewTypes is null. An empty array gives a rule with no
        /// details, and DetailsCount is then zero.
        /// </summary>
        public TaggingRule(ElementViewType[] elementViewTypes, int category = -1, int groupId = -1)
        {
            // The setter runs here, before Category and GroupId are assigned, so the position
            // options it loads are built with GroupId 0. Those options lack PositionByHost.
            this.TaggingDetails = elementViewTypes.Select(v => new TaggingDetails()
            {
                ViewType = v
            }).ToArray();

            Category = category;
            GroupId = groupId;
            // Initialize must run after GroupId is set: its second pass over the position options
            // is the one that uses the real group. For example, groupId 2 keeps PositionByHost
            // here, although the pass from the setter had removed it.
            Initialize();
        }

        /// <summary>
        /// Computes the visibility once per detail from the rule's current Category and GroupId, so
        /// it should be called again after either one changes.
        /// </summary>
        public void SetTagElementFaceOffsetVisibility()
        {
            this.TaggingDetails.ForEachExt(x => x.PreferredPosition.VerticalOffsetByElementFaceVisibility = IsRuleVerticalOffsetByElementFaceVisibility());
        }

        /// <summary>
        /// Caption for the rule. A known category gives its own localized caption. Category -1
        /// matches BuiltInCategory.INVALID, and the caption then comes from GroupId. Any other
        /// category, structural columns included, gets the undefined caption.
        /// </summary>
        public string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                switch ((BuiltInCategory)Category)
                {
                    case BuiltInCategory.OST_StructuralFraming:
                        return Localization.GetString("globalCaptionStructuralFraming");

                    case BuiltInCategory.OST_Walls:
                        return Localization.GetString("globalCaptionWalls");

                    case BuiltInCategory.OST_Parts:
                        return Localization.GetString("globalCaptionParts");

                    case BuiltInCategory.OST_Windows:
                        return Localization.GetString("globalCaptionWindows");

                    case BuiltInCategory.OST_Doors:
                        return Localization.GetString("globalCaptionDoors");

                    case BuiltInCategory.OST_DuctCurves:
                        return Localization.GetString("globalCaptionDucts");

                    case BuiltInCategory.OST_PipeCurves:
                        return Localization.GetString("globalCaptionPipeCurves");

                    case BuiltInCategory.OST_CableTray:
                        return Localization.GetString("globalCaptionCableTrays");

                    case BuiltInCategory.OST_Conduit:
                        return Localization.GetString("globalCaptionConduits");

                    case BuiltInCategory.OST_DuctFitting:
                        return Localization.GetString("globalCaptionDuctFittings");

                    case BuiltInCategory.OST_PipeFitting:
                        return Localization.GetString("globalCaptionPipeFittings");

                    case BuiltInCategory.OST_ConduitFitting:
                        return Localization.GetString("globalCaptionConduitFittings");

                    case BuiltInCategory.OST_CableTrayFitting:
                        return Localization.GetString("globalCaptionCableTrayFittings");

                    case BuiltInCategory.OST_StructuralFoundation:
                        return Localization.GetString("globalCaptionStructuralFoundations");

                    case BuiltInCategory.OST_Floors:
                        return Localization.GetString("globalCaptionFloors");

                    case BuiltInCategory.OST_Rooms:
                        return Localization.GetString("globalCaptionRooms");

                    case BuiltInCategory.OST_Assemblies:
                        return Localization.GetString("globalCaptionAssemblies");

                    case BuiltInCategory.OST_Stairs:
                        return Localization.GetString("globalCaptionStairs");

                    case BuiltInCategory.OST_Rebar:
                        return Localization.GetString("globalCaptionRebar");

                    case BuiltInCategory.OST_ElectricalFixtures:
                        return Localization.GetString("globalCaptionElectricalFixtures");

                    case BuiltInCategory.OST_MechanicalEquipment:
                        return Localization.GetString("globalCaptionMechanicalEquipment");

                    case BuiltInCategory.OST_SpecialityEquipment:
                        return Localization.GetString("globalCaptionSpecialityEquipment");

                    case BuiltInCategory.OST_PipeAccessory:
                        return Localization.GetString("globalCaptionPipeAccessory");

                    case BuiltInCategory.OST_DuctTerminal:
                        return Localization.GetString("globalCaptionDuctTerminal");

                    case BuiltInCategory.OST_DuctAccessory:
                        return Localization.GetString("globalCaptionDuctAccessory");

                    case BuiltInCategory.OST_PlumbingFixtures:
                        return Localization.GetString("globalCaptionPlumbingFixtures");

                    // Reached with the default Category of -1; a GroupId outside the five listed
                    // groups falls through to the undefined caption below.
                    case BuiltInCategory.INVALID:
                        switch ((TagGroupId)GroupId)
                        {
                            case TagGroupId.PointFaceBased:
                                return Localization.GetString("globalCaptionPointFaceBasedDetails");

                            case TagGroupId.PointBasedElement:
                                return Localization.GetString("globalPointBasedElements");

                            case TagGroupId.HostedPointBaseDetails:
                                return Localization.GetString("globalCaptionHostedPointBasedDetails");

                            case TagGroupId.Columns:
                                return Localization.GetString("globalCaptionColumns");

                            case TagGroupId.LineBased:
                                return Localization.GetString("globalCaptionLineBasedElements");
                        }

                        return Localization.GetString("globalCaptionUndefined");

                    default:
                        return Localization.GetString("globalCaptionUndefined");
                }
            }
        }

        public int GroupId { get; set; }
        public bool IsPointBased { get; set; }

        /// <summary>
        /// True for groups 1, 11 and 3, that is the two point-face-based groups plus group 3.
        /// </summary>
        public bool IsPointBaseDetails()
        {
            return IsPointFaceBasedRule() || GroupId == 3;
        }

        public CommonSettings CommonSettings { get; set; }

        /// <summary>
        /// Only the first non-null assignment loads the position option lists into the details. A
        /// later replacement array keeps whatever options its own details already carry.
        /// </summary>
        public TaggingDetails[] TaggingDetails
        {
            get => _taggingDetails;
            set
            {
                if (_taggingDetails == null && value != null)
                {
                    _taggingDetails = value;
                    InitComboboxPreferredPstValues();
                }
                else
                {
                    _taggingDetails = value;
                }
            }
        }

        /// <summary>
        /// Throws if TaggingDetails is still null, as it is after the parameterless constructor
        /// until an array is assigned.
        /// </summary>
        public int DetailsCount => TaggingDetails.Count();

        public int Category { get; set; } = -1;

        /// <summary>
        /// Leaves TaggingDetails null, so Initialize skips the position options. They load on the
        /// first assignment of a non-null array. Category stays -1 and GroupId stays 0.
        /// </summary>
        public TaggingRule()
        {
            Initialize();
        }

        /// <summary>
        /// "-1" is the id of the "None" entry that SetTagTypes puts first in every tag type list,
        /// so a detail counts only when it has picked a real tag type.
        /// </summary>
        public bool HasAnyTagFamilySet()
        {
            return TaggingDetails.Any(x => x.TaggingTemplate.TaggingGUID.GUID != "-1");
        }

        /// <summary>
        /// Chooses the source of tag types from Category first and from GroupId only when Category
        /// is -1. For example, Category -1 with GroupId 4 yields the structural column tag types,
        /// and "None" is put in front of them.
        /// </summary>
        public void SetTagTypes()
        {
            var list = (List<GuidAndName>)null;
            if (Category != -1)
            {
                list = TaggingRepository.GetTagTypes(Category);
            }
            else
            {
                // GroupId is tested only on this path, so a rule with a real category ignores its
                // group here.
                if (GroupId == 4)
                {
                    list = TaggingRepository.GetTagTypes((int)BuiltInCategory.OST_StructuralColumns);
                }
                else if (GroupId == 1) // Point Face Based
                {
                    // Category is -1 on this path, so this fetches the types for -1, and the
                    // structural framing types are appended after them.
                    list = TaggingRepository.GetTagTypes(Category);
                    list.AddRange(TaggingRepository.GetTagTypes((int)BuiltInCategory.OST_StructuralFraming));
                }
                else if (GroupId == 6)
                {
                    // Three sources are concatenated in a fixed order, framing first, and "None"
                    // then goes ahead of all of them.
                    list = TaggingRepository.GetTagTypes((int)BuiltInCategory.OST_StructuralFraming);
                    list.AddRange(TaggingRepository.GetTagTypes((int)BuiltInCategory.OST_GenericModel));
                    list.AddRange(TaggingRepository.GetTagTypes(-2009030));
                }
                else
                {
                    list = TaggingRepository.GetTagTypes(Category);
                }
            }

            // Inserted after the lists are merged, so index 0 always holds the "-1" entry that
            // HasAnyTagFamilySet treats as unset.
            list.Insert(0, new GuidAndName("-1", Localization.GetString("cNone")));

            // Every detail receives the same list object, so a later change to one detail's
            // AllTemplates list shows in all of them.
            this.TaggingDetails.ForEachExt(x => x.TaggingTemplate.AllTemplates = list);

            // Runs only after every detail holds the full list, as a second pass rather than
            // inside the first.
            this.TaggingDetails.ForEachExt(x => x.TaggingTemplate.SetAndCheckIfTagFamilyIdMismatchOnDocument());
        }

        /// <summary>
        /// Shared by both constructors. It replaces the ID set by the property initializer and
        /// builds CommonSettings from Category as it stands at that moment.
        /// </summary>
        private void Initialize()
        {
            ID = Guid.NewGuid();
            // In the parameterized constructor Category is already assigned, so the settings use
            // the real category. In the parameterless one they use -1, and setting Category later
            // does not rebuild them.
            CommonSettings = new CommonSettings(Category);
            InitComboboxPreferredPstValues();
        }

        /// <summary>
        /// Builds position option dictionaries that map each enum value to its localized
        /// description. It does nothing while TaggingDetails is null.
        /// </summary>
        private void InitComboboxPreferredPstValues()
        {
            if (TaggingDetails != null)
            {
                var listHorValues = Enum.GetValues(typeof(TagginRulePositionHorizontal)).Cast<TagginRulePositionHorizontal>()
                        .ToDictionary(t => t, t => t.GetLocalizationKeyDescription());

                var listVertValues = Enum.GetValues(typeof(TagginRulePositionVertical)).Cast<TagginRulePositionVertical>()
                        .ToDictionary(t => t, t => t.GetLocalizationKeyDescription());

                // PositionByHost is offered only for groups 1, 2 and 3. For example, GroupId 4, or
                // the GroupId 0 of a newly built rule, loses it in both directions.
                if (GroupId != 1 &&
                    GroupId != 2 &&
                    GroupId != 3)
                {
                    listHorValues.Remove(TagginRulePositionHorizontal.PositionByHost);
                    listVertValues.Remove(TagginRulePositionVertical.PositionByHost);
                }

                // Every detail gets the same two dictionary instances, shared in the same way as
                // the tag type list above.
                this.TaggingDetails.ForEachExt(x => x.PreferredPosition.TagginRulePositionHorizontalValues = listHorValues);
                this.TaggingDetails.ForEachExt(x => x.PreferredPosition.TagginRulePositionVerticalValues = listVertValues);
            }
        }

        /// <summary>
        /// Returns the tag categories used to tag elements of the given category. Every mapped
        /// category returns a single entry.
        /// </summary>
        public static BuiltInCategory[] GetCategoryTagFromCategory(int category)
        {
            switch ((BuiltInCategory)category)
            {
                case BuiltInCategory.OST_DuctCurves:
                    return new[] { BuiltInCategory.OST_DuctTags };

                case BuiltInCategory.OST_StructuralFraming:
                    return new[] { BuiltInCategory.OST_StructuralFramingTags };

                case BuiltInCategory.OST_Walls:
                    return new[] { BuiltInCategory.OST_WallTags };

                case BuiltInCategory.OST_Parts:
                    return new[] { BuiltInCategory.OST_PartTags };

                case BuiltInCategory.OST_Windows:
                    return new[] { BuiltInCategory.OST_WindowTags };

                case BuiltInCategory.OST_Doors:
                    return new[] { BuiltInCategory.OST_DoorTags };

                case BuiltInCategory.OST_StructuralColumns:
                    return new[] { BuiltInCategory.OST_StructuralColumnTags };

                case BuiltInCategory.OST_PipeCurves:
                    return new[] { BuiltInCategory.OST_PipeTags };

                case BuiltInCategory.OST_CableTray:
                    return new[] { BuiltInCategory.OST_CableTrayTags };

                case BuiltInCategory.OST_Conduit:
                    return new[] { BuiltInCategory.OST_ConduitTags };

                case BuiltInCategory.OST_DuctFitting:
                    return new[] { BuiltInCategory.OST_DuctFittingTags };

                case BuiltInCategory.OST_PipeFitting:
                    return new[] { BuiltInCategory.OST_PipeFittingTags };

                case BuiltInCategory.OST_ConduitFitting:
                    return new[] { BuiltInCategory.OST_ConduitFittingTags };

                case BuiltInCategory.OST_CableTrayFitting:
                    return new[] { BuiltInCategory.OST_CableTrayFittingTags };

                case BuiltInCategory.OST_StructuralFoundation:
                    return new[] { BuiltInCategory.OST_StructuralFoundationTags };

                case BuiltInCategory.OST_Floors:
                    return new[] { BuiltInCategory.OST_FloorTags };

                case BuiltInCategory.OST_Rooms:
                    return new[] { BuiltInCategory.OST_RoomTags };

                case BuiltInCategory.OST_Assemblies:
                    return new[] { BuiltInCategory.OST_AssemblyTags };

                case BuiltInCategory.OST_Stairs:
                    return new[] { BuiltInCategory.OST_StairsTags };

                case BuiltInCategory.OST_Rebar:
                    return new[] { BuiltInCategory.OST_RebarTags };

                case BuiltInCategory.OST_GenericModel:
                    return new[] { BuiltInCategory.OST_GenericModelTags };

                case BuiltInCategory.OST_ElectricalFixtures:
                    return new[] { BuiltInCategory.OST_ElectricalFixtureTags };

                case BuiltInCategory.OST_MechanicalEquipment:
                    return new[] { BuiltInCategory.OST_MechanicalEquipmentTags };

                case BuiltInCategory.OST_SpecialityEquipment:
                    return new[] { BuiltInCategory.OST_SpecialityEquipmentTags };

                case BuiltInCategory.OST_PipeAccessory:
                    return new[] { BuiltInCategory.OST_PipeAccessoryTags };

                case BuiltInCategory.OST_DuctTerminal:
                    return new[] { BuiltInCategory.OST_DuctTerminalTags };

                case BuiltInCategory.OST_DuctAccessory:
                    return new[] { BuiltInCategory.OST_DuctAccessoryTags };

                case BuiltInCategory.OST_PlumbingFixtures:
                    return new[] { BuiltInCategory.OST_PlumbingFixtureTags };

                // Unmapped values, -1 included, return two tag categories, with generic model tags
                // second.
                default:
                    return new[] { (BuiltInCategory)(-2009040), BuiltInCategory.OST_GenericModelTags };
            }
        }

        /// <summary>
        /// Static and publicly mutable, so an edit made through it is seen by every rule and
        /// caller; generic model tags appear twice, which a Contains check tolerates.
        /// </summary>
        public static List<BuiltInCategory> SmartTagsSupportedCategories = new List<BuiltInCategory>()
        {
             BuiltInCategory.OST_DuctTags,
             BuiltInCategory.OST_StructuralFramingTags,
             BuiltInCategory.OST_WallTags,
             BuiltInCategory.OST_PartTags,
             BuiltInCategory.OST_WindowTags,
             BuiltInCategory.OST_DoorTags,
             BuiltInCategory.OST_StructuralColumnTags,
             BuiltInCategory.OST_PipeTags,
             BuiltInCategory.OST_CableTrayTags,
             BuiltInCategory.OST_ConduitTags,
             BuiltInCategory.OST_DuctFittingTags,
             BuiltInCategory.OST_PipeFittingTags,
             BuiltInCategory.OST_ConduitFittingTags,
             BuiltInCategory.OST_CableTrayFittingTags,
             BuiltInCategory.OST_StructuralFoundationTags,
             BuiltInCategory.OST_FloorTags,
             BuiltInCategory.OST_RoomTags,
             BuiltInCategory.OST_AssemblyTags,
             BuiltInCategory.OST_StairsTags,
             BuiltInCategory.OST_RebarTags,
             BuiltInCategory.OST_GenericModelTags,
             (BuiltInCategory)(-2009040),
             BuiltInCategory.OST_GenericModelTags,

        };

        /// <summary>
        /// Group 11 is treated the same as group 1 here and in IsPointBaseDetails, but not in Name
        /// or InitComboboxPreferredPstValues, which check only group 1.
        /// </summary>
        public bool IsPointFaceBasedRule()
        {
            return GroupId == 1 || GroupId == 11;
        }

        /// <summary>
        /// Decides whether the vertical offset by element face option is shown. A category listed
        /// below decides it alone, and GroupId is consulted only for other categories.
        /// </summary>
        private Visibility IsRuleVerticalOffsetByElementFaceVisibility()
        {
            switch ((BuiltInCategory)Category)
            {
                // These categories always hide the option, whatever GroupId holds.
                case BuiltInCategory.OST_Walls:
                case BuiltInCategory.OST_Parts:
                case BuiltInCategory.OST_StructuralColumns:
                case BuiltInCategory.OST_DuctCurves:
                case BuiltInCategory.OST_PipeCurves:
                case BuiltInCategory.OST_CableTray:
                case BuiltInCategory.OST_Conduit:
                case BuiltInCategory.OST_Floors:
                case BuiltInCategory.OST_Rooms:
                case BuiltInCategory.OST_Assemblies:
                case BuiltInCategory.OST_Stairs:
                case BuiltInCategory.OST_Rebar:
                    {
                        return Visibility.Collapsed;
                    }

                // These categories always show the option.
                case BuiltInCategory.OST_StructuralFraming:

                case BuiltInCategory.OST_Doors:
                case BuiltInCategory.OST_Windows:

                case BuiltInCategory.OST_DuctFitting:
                case BuiltInCategory.OST_PipeFitting:
                case BuiltInCategory.OST_ConduitFitting:
                case BuiltInCategory.OST_CableTrayFitting:
                case BuiltInCategory.OST_DuctTerminal:
                case BuiltInCategory.OST_DuctAccessory:
                case BuiltInCategory.OST_PipeAccessory:

                case BuiltInCategory.OST_StructuralFoundation:
                case BuiltInCategory.OST_ElectricalFixtures:
                case BuiltInCategory.OST_MechanicalEquipment:
                case BuiltInCategory.OST_SpecialityEquipment:
                case BuiltInCategory.OST_PlumbingFixtures:
                    {
                        return Visibility.Visible;
                    }

                default:
                    {
                        // Reached with Category -1 or any unlisted category. For example, GroupId
                        // 2 gives Visible, as does the line-based group, while GroupId 0 or 6 ends
                        // in Collapsed below.
                        if ((GroupId >= 1 && GroupId <= 4) || (TagGroupId)GroupId == TagGroupId.LineBased)
                        {
                            return Visibility.Visible;
                        }

                        break;
                    }
            }

            // Only the default branch can reach this line, when its group test fails.
            return Visibility.Collapsed;
        }
    }
}
