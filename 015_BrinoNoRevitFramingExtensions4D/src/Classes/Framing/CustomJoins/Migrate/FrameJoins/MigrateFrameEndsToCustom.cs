/*
 * Converts a legacy frame-end enum value and its rotatable connection configuration into a custom
 * connection whose definition is an ordered list of join items. The public method first stores two
 * types from the configuration in fields. It then runs the legacy value through a fixed sequence
 * of checks: a special case, sided Y studs, first Y studs, external metal cases, rotated X studs
 * and last Y studs. Unrotated items are built by ConvertNonRotated on top of CreateStandart, and
 * rotated items by CreateRotated, either directly or through ConvertRotated. Items are appended in
 * order, and several are marked to join with the previous item, so the append order is part of the
 * result.
 */
using System.Collections.Generic;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using BrinoNo.Revit.FramingExtensions4D.Frame;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
    /// <summary>
    /// The migrate frame ends to custom.
    /// </summary>
    public class MigrateFrameEndsToCustom
    {
        /// <summary>
        /// Set by InitTypes to the configuration itself, and used as the default type for unrotated
        /// items.
        /// </summary>
        private CommonTypeInfoBase _nonRotatableType;
        /// <summary>
        /// Set by InitTypes to the configuration's NonRotatableType; used for rotated items and,
        /// for some legacy values, for the second Y item.
        /// </summary>
        private CommonTypeInfoBase _rotatedType;

        /// <summary>
        /// Migrate to CustomConnection
        /// </summary>
        public MigrateFrameEndsToCustom()
        {
        }

        /// <summary>
        /// Must run before either ConvertNonRotated overload that has no type argument, because
        /// those read the fields; each call overwrites the values left by the previous call.
        /// </summary>
        private void InitTypes(RotatableConnectionBase connectionConfig)
        {
            this._nonRotatableType = connectionConfig;
            this._rotatedType = connectionConfig.NonRotatableType;
        }

        /// <summary>
        /// Get custom from Manual enum value.
        /// </summary>
        /// <param name="obsoleteEndType">Enum value</param>
        /// <param name="connectionConfig">Configuration</param>
        /// <returns>New configuration object.</returns>
        public CustomConnectionBase GetCustomFromObsoleteManual(FrameEndType obsoleteEndType, RotatableConnectionBase connectionConfig)
        {
            // provide info
            this.InitTypes(connectionConfig);

            // The legacy value's description becomes the configuration name, and the item list
            // starts empty and is filled below.
            CustomConnectionBase newItem = new CustomConnectionBase { Definition = { ConfigurationName = OpeningHeaderTypeUtils.GetDescription(obsoleteEndType) } };
            // Special case with three items in fixed order: an unrotated stud, a rotated stud
            // outside near the connected wall, and another unrotated stud offset by
            // SideStudOffset; the last two join with the item before them.
            if (obsoleteEndType == FrameEndType._2YSD1XEA)
            {
                newItem.Definition.Items.Add(this.ConvertNonRotated(connectionConfig, 1));
                CustomJoinItemWithType rotatedType = CreateRotated(this._rotatedType);
                rotatedType.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.OutsideNearConnectedWall;
                rotatedType.JoinItemDefinition.Count = 1;
                rotatedType.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                newItem.Definition.Items.Add(rotatedType);

                CustomJoinItemWithType nonRotatedB = this.ConvertNonRotated(connectionConfig, 1, this._nonRotatableType );
                nonRotatedB.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                nonRotatedB.JoinItemDefinition.Spacing = connectionConfig.SideStudOffset;
                newItem.Definition.Items.Add(nonRotatedB);
                return newItem;
            }

            FrameSide side = FrameSide.Undefined;
            // The out side value is not read afterwards; only the count and the virtual-beam flag
            // choose the branch below.
            int yNormal = FrameEndTypeUtils.GetCountInYDirectionFirstSided(obsoleteEndType, out side);
            bool virtualBeamFirst = FrameEndTypeUtils.IsFirstVirtualBeam(obsoleteEndType);

            // Sided layouts with two to four Y studs, or with a virtual beam first, build their Y
            // items here. A count of exactly 1 without a virtual beam skips both this block and
            // the next one.
            if (yNormal == 2 || yNormal == 3 || yNormal == 4 || virtualBeamFirst)
            {
                double studOffset = connectionConfig.SideStudOffset;
                double studOffsetSecond = connectionConfig.SideStudOffsetSecond;
                // _1YSD0X yields a single item that carries the side stud offset, and returns
                // before the default first stud is added.
                if (obsoleteEndType == FrameEndType._1YSD0X)
                {
                    CustomJoinItemWithType nonRotatedA = this.ConvertNonRotated(connectionConfig, 1, this._nonRotatableType );
                    nonRotatedA.JoinItemDefinition.Spacing = studOffset;
                    newItem.Definition.Items.Add(nonRotatedA);
                    return newItem;
                }

                // Default first stud with count 1 for every remaining case in this block.
                newItem.Definition.Items.Add(this.ConvertNonRotated(connectionConfig, 1));
                // Metal variants add a stud turned 180 degrees on internal side 2, with both the
                // item flag and the type flag set; _2YS1YEMetal adds one more on external side 2.
                // Both return here, so no X or last-Y items are added.
                if (obsoleteEndType == FrameEndType._2YS1YEMetal || obsoleteEndType == FrameEndType._2YS0YMetal)
                {
                    CustomJoinItemWithType nonRotatedA = this.ConvertNonRotated(connectionConfig, 1, this._nonRotatableType );
                    nonRotatedA.JoinItemDefinition.Position = JoinItemPossition.InternalSide2;
                    nonRotatedA.JoinItemDefinition.Rotate180 = true;
                    nonRotatedA.TypeDefinition.Rotate180 = true;
                    newItem.Definition.Items.Add(nonRotatedA);

                    if (obsoleteEndType == FrameEndType._2YS1YEMetal)
                    {
                        CustomJoinItemWithType nonRotatedB = this.ConvertNonRotated(connectionConfig, 1, this._nonRotatableType );
                        nonRotatedB.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                        newItem.Definition.Items.Add(nonRotatedB);
                    }
                    return newItem;
                }

                // The offset is kept only for side-to-side layouts; otherwise the second item sits
                // with zero spacing.
                if (!FrameEndTypeUtils.IsSideToSideStudOffset(obsoleteEndType))
                {
                    studOffset = 0;
                }

                CommonTypeInfoBase nonRotatable = this._nonRotatableType;
                // Some layouts build the second Y item from the _rotatedType field instead of the
                // default type.
                if (FrameEndTypeUtils.IsSecondYOtherType(obsoleteEndType))
                {
                    nonRotatable = this._rotatedType;
                }

                int countNorm = 1;
                // These two values put two studs into the second item instead of one, so _3YSD0X
                // gives items with counts 1 and 2.
                if (obsoleteEndType == FrameEndType._3YSD0X || obsoleteEndType == FrameEndType._4YSDD0X)
                {
                    countNorm = 2;
                }
                CustomJoinItemWithType normalSecond = this.ConvertNonRotated(connectionConfig, countNorm, nonRotatable );
                normalSecond.JoinItemDefinition.Spacing = studOffset;
                newItem.Definition.Items.Add(normalSecond);

                // Adds a third Y item with the second offset, always built from the default type.
                if (yNormal == 4 || obsoleteEndType == FrameEndType._3YSDD0X)
                {
                    CustomJoinItemWithType normalSecondSecond = this.ConvertNonRotated(connectionConfig, 1);
                    normalSecondSecond.JoinItemDefinition.Spacing = studOffsetSecond;
                    newItem.Definition.Items.Add(normalSecondSecond);
                }
            }

            // Non-sided layouts add their first Y studs as one item that holds the full count.
            if (yNormal < 1)
            {
                int yNorm = FrameEndTypeUtils.GetCountInYDirectionFirst(obsoleteEndType);
                if (yNorm > 0)
                {
                    newItem.Definition.Items.Add(this.ConvertNonRotated(connectionConfig, yNorm));
                }
            }

            FrameSide exSide;
            // Only the count is used here, and exSide is not read. The two external metal values
            // add one item and return early, skipping the X and last-Y items; other values with an
            // external count add nothing in this step.
            int yExternalNorm = FrameEndTypeUtils.GetCountInYDirectionFirstExternal(obsoleteEndType, out exSide);
            if (yExternalNorm > 0)
            {
                if (obsoleteEndType == FrameEndType._1Y1YEMetal)
                {
                    CustomJoinItemWithType nonRotated = this.ConvertNonRotated(connectionConfig, 1, this._nonRotatableType );
                    nonRotated.JoinItemDefinition.Position = JoinItemPossition.ExternalSide2;
                    newItem.Definition.Items.Add(nonRotated);
                    return newItem;
                }
                if (obsoleteEndType == FrameEndType._1Y1YECMetal)
                {
                    CustomJoinItemWithType nonRotated = this.ConvertNonRotated(connectionConfig, 1, this._nonRotatableType );
                    nonRotated.JoinItemDefinition.Position = JoinItemPossition.CenterSide2;
                    newItem.Definition.Items.Add(nonRotated);
                    return newItem;
                }
            }

            FrameSide xFrameSide;
            // Rotated studs are appended after all first Y items and use the _rotatedType field.
            int xCount = FrameEndTypeUtils.GetCountAndSindeInXDirection( obsoleteEndType, out xFrameSide);
            if (xCount > 0)
            {
                newItem.Definition.Items.AddRange(ConvertRotated(xCount, xFrameSide, this._rotatedType ));
            }

            // Last Y studs are appended after the rotated ones, which keeps the legacy layout's
            // order in the list.
            int yLast = FrameEndTypeUtils.GetCountInYDirectionLast(obsoleteEndType);
            if (yLast > 0)
            {
                newItem.Definition.Items.Add(this.ConvertNonRotated(connectionConfig, yLast));
            }

            // Keeps the definition from being empty: a value that produced no items still gets one
            // default item with count 0.
            if (newItem.Definition.Items.Count == 0)
            {
                newItem.Definition.Items.Add(this.ConvertNonRotated(connectionConfig, 0));
            }
            return newItem;
        }

        /// <summary>
        /// Shortcut that uses the _nonRotatableType field, so InitTypes must have run first.
        /// </summary>
        private CustomJoinItemWithType ConvertNonRotated(RotatableConnectionBase connectionConfig, int yNormal)
        {
            return this.ConvertNonRotated(connectionConfig, yNormal, this._nonRotatableType );
        }

        /// <summary>
        /// Builds an unrotated item. The count comes from the argument and the build-in-place flags
        /// from the configuration. The 180 rotation, the depth-by-layer flag and the serialized
        /// type all come from the given type.
        /// </summary>
        private CustomJoinItemWithType ConvertNonRotated(RotatableConnectionBase connectionConfig, int yNormal, CommonTypeInfoBase type)
        {
            CustomJoinItemWithType normalFirst = CreateStandart();
            normalFirst.JoinItemDefinition.Count = yNormal;
            normalFirst.JoinItemDefinition.Rotate180 = type.Rotate180;
            normalFirst.JoinItemDefinition.BuildInPlaceSettings.BuildInPlace = connectionConfig.BuildInPlace;
            normalFirst.JoinItemDefinition.BuildInPlaceSettings.LinkToConnectedWall = connectionConfig.LinkToWall;

            normalFirst.JoinItemDefinition.DepthByLayer = type.UseCoreData;
            normalFirst.TypeDefinition = new SerializedTypeByDepth(type);
            return normalFirst;
        }

        /// <summary>
        /// Base for rotated items: turned 90 degrees at the standard position, with the 180 flag
        /// copied from the type. Callers set the rotated position, the count and the alignment.
        /// </summary>
        private static CustomJoinItemWithType CreateRotated(CommonTypeInfoBase type)
        {
            CustomJoinItemWithType rotatedType = new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = true,
                    Rotate180 = type.Rotate180,
                },
                TypeDefinition = new SerializedTypeByDepth(type),
            };
            return rotatedType;
        }

        /// <summary>
        /// Maps an X count and a side to rotated items. A count of zero or less, or a side not
        /// handled by the switch, such as Undefined, gives an empty list.
        /// </summary>
        private static List<CustomJoinItemWithType> ConvertRotated(int countInXDirectionFirst, FrameSide side, CommonTypeInfoBase type)
        {
            var result = new List<CustomJoinItemWithType>();
            if (countInXDirectionFirst > 0)
            {
                switch (side)
                {
                    case FrameSide.Left:
                        CustomJoinItemWithType rotateLeft = CreateRotated( type );
                        rotateLeft.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                        rotateLeft.JoinItemDefinition.Count = countInXDirectionFirst;
                        result.Add(rotateLeft);
                        break;
                    case FrameSide.Right:
                        CustomJoinItemWithType rotateRight = CreateRotated( type );
                        rotateRight.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                        // On the right side, the type's 180 flag is replaced by whether the steel
                        // tool is active.
                        rotateRight.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool(); // if steel
                        rotateRight.JoinItemDefinition.Count = countInXDirectionFirst;
                        result.Add(rotateRight);
                        break;
                    case FrameSide.Center:
                        CustomJoinItemWithType rotateCenter = CreateRotated( type );
                        rotateCenter.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Center;
                        rotateCenter.JoinItemDefinition.Count = countInXDirectionFirst;
                        result.Add(rotateCenter);
                        break;
                    case FrameSide.Sided:
                        // Splits the count into single items: the first is internal, and each
                        // later one is external and joined to the previous item. For example, a
                        // count of 3 gives Internal, External, External.
                        for (int i = 0; i < countInXDirectionFirst; i++)
                        {
                            if (i == 0)
                            {
                                CustomJoinItemWithType rotateLeftS = CreateRotated( type );
                                rotateLeftS.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                                rotateLeftS.JoinItemDefinition.Count = 1;
                                result.Add(rotateLeftS);
                            }
                            else
                            {
                                CustomJoinItemWithType rotateRightS = CreateRotated( type );
                                rotateRightS.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                                rotateRightS.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                                rotateRightS.JoinItemDefinition.Count = 1;
                                rotateRightS.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                result.Add(rotateRightS);
                            }
                        }
                        break;
                    case FrameSide.Automatic:
                        CustomJoinItemWithType normalFirst = CreateRotated( type );
                        normalFirst.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                        normalFirst.JoinItemDefinition.Count = countInXDirectionFirst;
                        result.Add(normalFirst);
                        break;
                    // External automatic placement near the connected wall, joined to the item
                    // appended before it.
                    case FrameSide.ExternalAutomatic:
                        CustomJoinItemWithType normalFirstExternal = CreateRotated( type );
                        normalFirstExternal.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.OutsideNearConnectedWall;
                        normalFirstExternal.JoinItemDefinition.Count = countInXDirectionFirst;
                        normalFirstExternal.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                        result.Add(normalFirstExternal);
                        break;
                    // Automatic rotation placed at the center of side 2 and joined to the previous
                    // item.
                    case FrameSide.AutomaticSideAndExternalHorizontalCenter:
                        CustomJoinItemWithType normalFirstCenter = CreateRotated( type );
                        normalFirstCenter.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Automatic;
                        normalFirstCenter.JoinItemDefinition.Position = JoinItemPossition.CenterSide2;
                        normalFirstCenter.JoinItemDefinition.Count = countInXDirectionFirst;
                        normalFirstCenter.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                        result.Add(normalFirstCenter);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Base for unrotated items. TypeDefinition is left unset here and is filled in by
        /// ConvertNonRotated.
        /// </summary>
        private static CustomJoinItemWithType CreateStandart()
        {
            CustomJoinItemWithType normalFirst = new CustomJoinItemWithType
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = false,
                    RotatedPosition = JoinItemRotatedPositionType.Center
                },
            };
            return normalFirst;
        }
    }
}
