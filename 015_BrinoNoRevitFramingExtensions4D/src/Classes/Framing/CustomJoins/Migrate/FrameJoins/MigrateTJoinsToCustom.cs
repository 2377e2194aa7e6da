/*
 * Converts a legacy TJoinType value and its RotatableConnectionBase settings into a
 * CustomConnectionBase holding an ordered list of join items. GetCustomFromObsoleteManual first
 * stores two type sources in instance fields and names the configuration. It then tests the legacy
 * value against a fixed set of cases. Each case builds side items through ConvertNonRotated (which
 * starts from CreateStandard) and rotated items through CreateRotated, sets their position,
 * alignment, rotation and spacing, adds them in a set order and returns. Any value not matched
 * gets a single standard item with a count of zero.
 */
using System.Collections.Generic;
using BrinoNo.Common;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using BrinoNo.Revit.FramingExtensions4D.Frame;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins.T;
using BrinoNo.Revit.FramingExtensions4D.Wpf.FramingJoins.JoinTypes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
    public class MigrateTJoinsToCustom
    {
        /// <summary>
        /// Type source for non-rotated items; InitTypes sets it to the connection config itself,
        /// and every GetCustomFromObsoleteManual call overwrites it.
        /// </summary>
        private CommonTypeInfoBase _nonRotatableType;
        /// <summary>
        /// Type source passed to CreateRotated; InitTypes sets it to the config's NonRotatableType
        /// property on each conversion.
        /// </summary>
        private CommonTypeInfoBase _rotatedType;

        /// <summary>
        /// Must run before the two-argument ConvertNonRotated or any CreateRotated(_rotatedType)
        /// call. Otherwise those read fields that are still null, or left over from an earlier
        /// config, and reading Rotate180 on a null type throws.
        /// </summary>
        private void InitTypes(RotatableConnectionBase connectionConfig)
        {
            _nonRotatableType = connectionConfig;
            _rotatedType = connectionConfig.NonRotatableType;
        }

        /// <summary>
        /// Each branch builds its items, adds them and returns at once, so exactly one case applies
        /// per call. The order of the Add calls is the order of Definition.Items, which matters
        /// wherever an item is aligned to its neighbour.
        /// </summary>
        public CustomConnectionBase GetCustomFromObsoleteManual(TJoinType obsoleteEndType, RotatableConnectionBase connectionConfig)
        {
            InitTypes(connectionConfig);

            var customConnection = new CustomConnectionBase();
            // Every occurrence of "Metal" is stripped, case-sensitively, so a Metal variant and
            // its plain variant get the same configuration name; a description "XMetal" becomes
            // "X".
            customConnection.Definition.ConfigurationName = OpeningHeaderTypeUtils.GetDescription(obsoleteEndType).Replace("Metal", "");

            // Local aliases give readable names to the enum members compared below; two pairs
            // (45135135 with its Metal form, ExtWall with WallMetal) share one branch each.
            TJoinType TJOIN_ManualSide = TJoinType.T1YC0X0Z;
            TJoinType TJOIN_ManualRotated = TJoinType.T0Y1XSA;
            TJoinType TJOIN_ManualRotated90 = TJoinType.T2YAT1XSA;
            TJoinType TJOIN_ManualSide45 = TJoinType.T1YEL1XSA;
            TJoinType TJOIN_ManualSide135 = TJoinType.T1YER1XSA;
            TJoinType TJOIN_ManualSide45135 = TJoinType.T2YELR1XSA;
            TJoinType TJOIN_ManualSide45135135 = TJoinType.T2YE1XSA;
            TJoinType TJOIN_ManualSide45135135Metal = TJoinType.T2YE1XSAMetal;
            TJoinType TJOIN_ManualStudBlocksShift = TJoinType.T2YSDB1XSAMetal;
            TJoinType TJOIN_ManualSide45TJ90 = TJoinType.T1YELC1XSA0ZMetal;
            TJoinType TJOIN_ManualSide135TJ90 = TJoinType.T1YERC1XSA0ZMetal;
            TJoinType TJOIN_ManualSideTJ45StudBlocksTJ90 = TJoinType.T2YSDB0XSAMetal;
            TJoinType TJOIN_ManualTJ90Side135TJ45 = TJoinType.T2YS0X0Z0Metal;
            TJoinType TJOIN_ManualSide45135ExtWall = TJoinType.T2YE0X0Y0Z;
            TJoinType TJOIN_ManualSide45135WallMetal = TJoinType.T2YE0X0Y0ZMetal;
            TJoinType TJOIN_ManualSideCenterLineWallMetal = TJoinType.T2YEC0X0Y0ZMetal;

            // Captures customConnection and connectionConfig; only the fallback at the end calls
            // it, with a count of zero.
            void AddOneItemBasedOnNonRotated(int countByY)
            {
                customConnection.Definition.Items.Add(ConvertNonRotated(connectionConfig, countByY));
            }

            // One non-rotated item with Count 1, moved from the standard position to Center.
            if (obsoleteEndType == TJOIN_ManualSide)
            {
                var side = ConvertNonRotated(connectionConfig, 1);
                side.JoinItemDefinition.Position = JoinItemPossition.Center;
                customConnection.Definition.Items.Add(side);
                return customConnection;
            }

            // A single rotated item built from _rotatedType, centered with automatic rotated
            // placement; its Count is left at the default of a new CustomJoinItemWithType.
            if (obsoleteEndType == TJOIN_ManualRotated)
            {
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                customConnection.Definition.Items.Add(rotated);
                return customConnection;
            }

            // Three items in the order side, rotated, side2. The first side is set to AttachToNext
            // and side2 to AttachToPrevious, so both point at the rotated item only while it stays
            // in the middle of the list.
            if (obsoleteEndType == TJOIN_ManualRotated90)
            {
                var side = ConvertNonRotated(connectionConfig, 1);
                side.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;
                side.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                var side2 = ConvertNonRotated(connectionConfig, 1);
                side2.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToPrevious;
                side2.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                customConnection.Definition.Items.Add(side);
                customConnection.Definition.Items.Add(rotated);
                customConnection.Definition.Items.Add(side2);
                return customConnection;
            }

            if (obsoleteEndType == TJOIN_ManualSide45)
            {
                var side = ConvertNonRotated(connectionConfig, 1);
                side.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                side.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                // Chained assignment: first sets the type definition's
                // IsDepthDefinedByExternalSources to false, then sets DepthByLayer to the same
                // false, replacing the UseCoreData value copied in ConvertNonRotated.
                side.JoinItemDefinition.DepthByLayer = side.TypeDefinition.IsDepthDefinedByExternalSources = false;


                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                customConnection.Definition.Items.Add(side);
                customConnection.Definition.Items.Add(rotated);
                return customConnection;
            }

            // Mirror of the previous case on ExternalSide2, but the rotated item is added first
            // and set to AttachToNext, so the side that follows it in the list is its neighbour;
            // swapping the two Add calls changes that neighbour.
            if (obsoleteEndType == TJOIN_ManualSide135)
            {
                var side = ConvertNonRotated(connectionConfig, 1);
                side.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                side.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                side.JoinItemDefinition.DepthByLayer = side.TypeDefinition.IsDepthDefinedByExternalSources = false;


                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                rotated.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;

                customConnection.Definition.Items.Add(rotated);
                customConnection.Definition.Items.Add(side);
                return customConnection;
            }

            // Both sides get the same depth override as the single-side cases; the centered
            // rotated item goes last.
            if (obsoleteEndType == TJOIN_ManualSide45135)
            {
                var side1 = ConvertNonRotated(connectionConfig, 1);
                side1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                side1.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                side1.JoinItemDefinition.DepthByLayer = side1.TypeDefinition.IsDepthDefinedByExternalSources = false;


                var side2 = ConvertNonRotated(connectionConfig, 1);
                side2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                side2.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                side2.JoinItemDefinition.DepthByLayer = side2.TypeDefinition.IsDepthDefinedByExternalSources = false;


                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;

                customConnection.Definition.Items.Add(side1);
                customConnection.Definition.Items.Add(side2);
                customConnection.Definition.Items.Add(rotated);
                return customConnection;
            }

            // Both enum values produce the same three items, so the Metal distinction survives
            // only through the steel-tool flag below.
            if (obsoleteEndType == TJOIN_ManualSide45135135 || obsoleteEndType == TJOIN_ManualSide45135135Metal)
            {
                var side1 = ConvertNonRotated(connectionConfig, 1);
                side1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
               // Sets Rotate180 on both the join item and its type definition to the steel-tool
               // result, replacing type.Rotate180 copied earlier. Only side1 gets this; side2
               // keeps the copied value.
               side1.JoinItemDefinition.Rotate180 = side1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
 
                var side2 = ConvertNonRotated(connectionConfig, 1);
                side2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;

           
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
    
                customConnection.Definition.Items.Add(side1);
                customConnection.Definition.Items.Add(side2);
              
                customConnection.Definition.Items.Add(rotated);

                return customConnection;
            }
            if(obsoleteEndType == TJOIN_ManualStudBlocksShift)
            {
                var side1 = ConvertNonRotated(connectionConfig, 1);
                side1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                side1.JoinItemDefinition.Rotate180 = side1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                // Same three items as the previous case, plus both sides taking their Spacing from
                // the config's SideStudOffset.
                side1.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;
                var side2 = ConvertNonRotated(connectionConfig, 1);
                side2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
				side2.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;
                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.Position = JoinItemPossition.Center;
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;

                customConnection.Definition.Items.Add(side1);
                customConnection.Definition.Items.Add(side2);
                customConnection.Definition.Items.Add(rotated);
                return customConnection;
            }

            // One side item at CenterSide1 with the steel-tool rotation, followed by a rotated
            // item with automatic placement and no explicit position.
            if (obsoleteEndType == TJOIN_ManualSide45TJ90)
            {
                var side1 = ConvertNonRotated(connectionConfig, 1);
                side1.JoinItemDefinition.Position = JoinItemPossition.CenterSide1;
               side1.JoinItemDefinition.Rotate180 = side1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();

                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;

                customConnection.Definition.Items.Add(side1);
                customConnection.Definition.Items.Add(rotated);
                return customConnection;
            }

            // Rotated item is added before the CenterSide2 item and set to AttachToNext, matching
            // the ExternalSide2 case above.
            if (obsoleteEndType == TJOIN_ManualSide135TJ90)
            {
                var side2 = ConvertNonRotated(connectionConfig, 1);
                side2.JoinItemDefinition.Position = JoinItemPossition.CenterSide2;

                var rotated = CreateRotated(_rotatedType);
                rotated.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                rotated.JoinItemDefinition.AllignType = JoinItemAllignType.AttachToNext;

                customConnection.Definition.Items.Add(rotated);

                customConnection.Definition.Items.Add(side2);
                return customConnection;
            }
            // Two external side items with SideStudOffset spacing and no rotated item.
            if(TJOIN_ManualSideTJ45StudBlocksTJ90== obsoleteEndType)
            {

                var side1 = ConvertNonRotated(connectionConfig, 1);
                side1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                side1.JoinItemDefinition.Rotate180 = side1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                side1.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;
                var side2 = ConvertNonRotated(connectionConfig, 1);
                side2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                side2.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;
             
                customConnection.Definition.Items.Add(side1);
        
                customConnection.Definition.Items.Add(side2);
                return customConnection;
            }
            
            // Internal side positions. Here side2, not side1, receives the steel-tool Rotate180.
            if(obsoleteEndType== TJOIN_ManualTJ90Side135TJ45)
            {
                var side1 = ConvertNonRotated(connectionConfig, 1);
                side1.JoinItemDefinition.Position = JoinItemPossition.InternalSide1;
                var side2 = ConvertNonRotated(connectionConfig, 1);
                side2.JoinItemDefinition.Position = JoinItemPossition.InternalSide2;
                side2.JoinItemDefinition.Rotate180 = side2.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                customConnection.Definition.Items.Add(side1);
                customConnection.Definition.Items.Add(side2);
                return customConnection;

            }

            // Two external side items with no rotated item; side1 alone gets the steel-tool
            // rotation.
            if (TJOIN_ManualSide45135ExtWall == obsoleteEndType ||
                TJOIN_ManualSide45135WallMetal == obsoleteEndType)
            {
                var side1 = ConvertNonRotated(connectionConfig, 1);
                var side2 = ConvertNonRotated(connectionConfig, 1);
                side1.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                side1.JoinItemDefinition.Rotate180 = side1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();

                side2.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;

                customConnection.Definition.Items.Add(side1);
                customConnection.Definition.Items.Add(side2);
                return customConnection;
            }

            // Same as the previous case but on the two center side positions.
            if (TJOIN_ManualSideCenterLineWallMetal == obsoleteEndType)
            {
                var side1 = ConvertNonRotated(connectionConfig, 1);
                side1.JoinItemDefinition.Position = JoinItemPossition.CenterSide1;
                side1.JoinItemDefinition.Rotate180 = side1.TypeDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                var side2 = ConvertNonRotated(connectionConfig, 1);
                side2.JoinItemDefinition.Position = JoinItemPossition.CenterSide2;
                customConnection.Definition.Items.Add(side1);
                customConnection.Definition.Items.Add(side2);
                return customConnection;
            }

            // Fallback for every other value: one standard item at the default position with Count
            // 0, since ConvertNonRotated copies the count argument unchanged.
            AddOneItemBasedOnNonRotated(0);

            return customConnection;
        }


        /// <summary>
        /// Uses the _nonRotatableType field set by InitTypes as the type source.
        /// </summary>
        private CustomJoinItemWithType ConvertNonRotated(RotatableConnectionBase connectionConfig, int yNormal)
        {
            return ConvertNonRotated(connectionConfig, yNormal, _nonRotatableType);
        }

        /// <summary>
        /// Starts from CreateStandard and copies count, rotation, build-in-place settings and depth
        /// mode from the config and type. Callers then change Position, Rotate180 or DepthByLayer
        /// on the returned item as their case needs.
        /// </summary>
        private CustomJoinItemWithType ConvertNonRotated(RotatableConnectionBase connectionConfig, int yNormal, CommonTypeInfoBase type)
        {
            var result = CreateStandard();
            // Count is the number passed in: 1 for every explicit case, 0 for the fallback.
            result.JoinItemDefinition.Count = yNormal;
            result.JoinItemDefinition.Rotate180 = type.Rotate180;
            result.JoinItemDefinition.BuildInPlaceSettings.BuildInPlace = connectionConfig.BuildInPlace;
            result.JoinItemDefinition.BuildInPlaceSettings.LinkToConnectedWall = connectionConfig.LinkToWall;
            result.JoinItemDefinition.DepthByLayer = type.UseCoreData;
            // A new SerializedTypeByDepth per item, so a later change to one item's
            // TypeDefinition, such as Rotate180 or IsDepthDefinedByExternalSources, touches only
            // that item.
            result.TypeDefinition = new SerializedTypeByDepth(type);
            return result;
        }

        /// <summary>
        /// A rotated item differs from a standard one by Rotate90 = true. It sets no Count or
        /// RotatedPosition, so callers either set RotatedPosition themselves or keep the defaults
        /// of a new CustomJoinItemWithType.
        /// </summary>
        private static CustomJoinItemWithType CreateRotated(CommonTypeInfoBase type)
        {
            // The nested initializer without new fills the JoinItemDefinition object the new item
            // already holds rather than replacing it.
            var result = new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = true,
                    Rotate180 = type.Rotate180
                },
                TypeDefinition = new SerializedTypeByDepth(type)
            };
            return result;
        }

        /// <summary>
        /// Expands a count of rotated members on one frame side into items: each single-entry case
        /// puts the whole count on one item, while Sided splits it into one item per member.
        /// </summary>
        private static List<CustomJoinItemWithType> ConvertRotated(int countInXDirectionFirst, FrameSide side, CommonTypeInfoBase type)
        {
            var resultItems = new List<CustomJoinItemWithType>();
            // A count of zero or less returns an empty list.
            if (countInXDirectionFirst > 0)
            {
                switch (side)
                {
                    case FrameSide.Left:
                    {
                        var newItem = CreateRotated(type);
                        newItem.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                        newItem.JoinItemDefinition.Count = countInXDirectionFirst;
                        resultItems.Add(newItem);
                        break;
                    }
                    case FrameSide.Right:
                    {
                        var newItem = CreateRotated(type);
                        newItem.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                        // Right-side items take Rotate180 from the steel-tool flag instead of the
                        // type's own Rotate180 set by CreateRotated.
                        newItem.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool(); 
                        newItem.JoinItemDefinition.Count = countInXDirectionFirst;
                        resultItems.Add(newItem);
                        break;
                    }
                    case FrameSide.Center:
                    {
                        var newItem = CreateRotated(type);
                        newItem.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Center;
                        newItem.JoinItemDefinition.Count = countInXDirectionFirst;
                        resultItems.Add(newItem);
                        break;
                    }
                    case FrameSide.Sided:
                    {
                        // With a count of 3 this yields Internal, External, External, each with
                        // Count 1. The two external items are joined to the item before them and
                        // take the steel-tool rotation.
                        for (var i = 0; i < countInXDirectionFirst; i++)
                            if (i == 0)
                            {
                                var newItem = CreateRotated(type);
                                newItem.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                                newItem.JoinItemDefinition.Count = 1;
                                resultItems.Add(newItem);
                            }
                            else
                            {
                                var newItem = CreateRotated(type);
                                newItem.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                                newItem.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool(); 
                                newItem.JoinItemDefinition.Count = 1;
                                newItem.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                resultItems.Add(newItem);
                            }

                        break;
                    }
                    case FrameSide.Automatic:
                    {
                        var newItem = CreateRotated(type);
                        newItem.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                        newItem.JoinItemDefinition.Count = countInXDirectionFirst;
                        resultItems.Add(newItem);
                        break;
                    }
                    // These two sides add nothing, as do any FrameSide values not listed, since
                    // the switch has no default.
                    case FrameSide.ExternalAutomatic: break;
                    case FrameSide.AutomaticSideAndExternalHorizontalCenter: break;
                }
            }


            return resultItems;
        }

        /// <summary>
        /// Baseline for non-rotated items: standard position, no 90-degree rotation and a centered
        /// rotated position. It leaves TypeDefinition unset, so callers such as ConvertNonRotated
        /// assign it.
        /// </summary>
        public static CustomJoinItemWithType CreateStandard()
        {
            var result = new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = false,
                    RotatedPosition = JoinItemRotatedPositionType.Center
                }
            };

            return result;
        }
    }
}
