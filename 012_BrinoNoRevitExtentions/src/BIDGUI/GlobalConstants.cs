/*
 * Gathers the string keys of menu items in one class. Each value spells out its constant's name
 * exactly, so a key can be read straight from its identifier.
 */
namespace BrinoNo.Revit.Extentions.BIDGUI
{
    /// <summary>
    /// As const fields, the values are copied into each assembly that uses them at compile time, so
    /// changing a value needs those assemblies rebuilt. Because they are constant, they can also
    /// serve as case labels in a switch.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// The constants are kept in ordinal alphabetical order of their names, and a new key fits
        /// in by its name.
        /// </summary>
        public const string menuItemCalculateAreas = "menuItemCalculateAreas";
        /// <summary>
        /// The coordinate keys come in a plain form and six variants: Project or Shared, each by
        /// End, Middle or Start point.
        /// </summary>
        public const string menuItemCalculateCoordinates = "menuItemCalculateCoordinates";
        public const string menuItemCalculateCoordinatesProjectByEndPoint = "menuItemCalculateCoordinatesProjectByEndPoint";
        public const string menuItemCalculateCoordinatesProjectByMiddlePoint = "menuItemCalculateCoordinatesProjectByMiddlePoint";
        public const string menuItemCalculateCoordinatesProjectByStartPoint = "menuItemCalculateCoordinatesProjectByStartPoint";
        public const string menuItemCalculateCoordinatesSharedByEndPoint = "menuItemCalculateCoordinatesSharedByEndPoint";
        public const string menuItemCalculateCoordinatesSharedByMiddlePoint = "menuItemCalculateCoordinatesSharedByMiddlePoint";
        public const string menuItemCalculateCoordinatesSharedByStartPoint = "menuItemCalculateCoordinatesSharedByStartPoint";
        /// <summary>
        /// The elevation keys have a plain form and six variants that combine Level, Project or
        /// Shared with Bottom or Top.
        /// </summary>
        public const string menuItemCalculateElevations = "menuItemCalculateElevations";
        public const string menuItemCalculateElevationsLevelBottom = "menuItemCalculateElevationsLevelBottom";
        public const string menuItemCalculateElevationsLevelTop = "menuItemCalculateElevationsLevelTop";
        public const string menuItemCalculateElevationsProjectBottom = "menuItemCalculateElevationsProjectBottom";
        public const string menuItemCalculateElevationsProjectTop = "menuItemCalculateElevationsProjectTop";
        public const string menuItemCalculateElevationsSharedBottom = "menuItemCalculateElevationsSharedBottom";
        public const string menuItemCalculateElevationsSharedTop = "menuItemCalculateElevationsSharedTop";
        public const string menuItemCalculateOrientation = "menuItemCalculateOrientation";
        /// <summary>
        /// This key shares the whole of the key above as its prefix, so keys have to be compared
        /// whole, not by their start.
        /// </summary>
        public const string menuItemCalculateOrientationConf = "menuItemCalculateOrientationConf";
        public const string menuItemCalculateValue = "menuItemCalculateValue";
        public const string menuItemChangeType = "menuItemChangeType";
        public const string menuItemChangeValue = "menuItemChangeValue";
        public const string menuItemCopy = "menuItemCopy";
        public const string menuItemCopyHostElementMark = "menuItemCopyHostElementMark";
        public const string menuItemCopyToClipboard = "menuItemCopyToClipboard";
        /// <summary>
        /// Variants of this key end in FromHost, FromRoom and FromSpace, and each variant is its
        /// own string.
        /// </summary>
        public const string menuItemCopyValue = "menuItemCopyValue";
        public const string menuItemCopyValueFromHost = "menuItemCopyValueFromHost";
        public const string menuItemCopyValueFromRoom = "menuItemCopyValueFromRoom";
        public const string menuItemCopyValueFromSpace = "menuItemCopyValueFromSpace";
        public const string menuItemCreateSchedule = "menuItemCreateSchedule";
        public const string menuItemCreateSharedParameters = "menuItemCreateSharedParameters";
        public const string menuItemDeleteRows = "menuItemDeleteRows";
        public const string menuItemDistinctValues = "menuItemDistinctValues";
        public const string menuItemFilterBySelectedData = "menuItemFilterBySelectedData";
        /// <summary>
        /// The value keeps the spelling Elemnts from the name, so any key compared against it must
        /// use that spelling exactly, since string comparison allows no slack for the missing
        /// letter.
        /// </summary>
        public const string menuItemFilterSelectedElemnts = "menuItemFilterSelectedElemnts";
        public const string menuItemInsertElements = "menuItemInsertElements";
        public const string menuItemIsolateSelectedElementsInActiveView = "menuItemIsolateSelectedElementsInActiveView";
        public const string menuItemPaste = "menuItemPaste";
        public const string menuItemRefreshView = "menuItemRefreshView";
        public const string menuItemRemoveFilter = "menuItemRemoveFilter";
        public const string menuItemRenameTypeNameByConfiguration = "menuItemRenameTypeNameByConfiguration";
        /// <summary>
        /// The replace keys cover CurtainWallWithWindow, Door, ElementWithMapping, NestedType, Type
        /// and Window, and each is a separate key even where one name begins another.
        /// </summary>
        public const string menuItemReplaceCurtainWallWithWindow = "menuItemReplaceCurtainWallWithWindow";
        public const string menuItemReplaceDoor = "menuItemReplaceDoor";
        public const string menuItemReplaceElementWithMapping = "menuItemReplaceElementWithMapping";
        public const string menuItemReplaceNestedType = "menuItemReplaceNestedType";
        public const string menuItemReplaceType = "menuItemReplaceType";
        public const string menuItemReplaceWindow = "menuItemReplaceWindow";
        public const string menuItemSelectColumn = "menuItemSelectColumn";
        /// <summary>
        /// The framing location mark key has End, Location and Start variants, each its own string.
        /// </summary>
        public const string menuItemSetFramingLocationMark = "menuItemSetFramingLocationMark";
        public const string menuItemSetFramingLocationMarkEnd = "menuItemSetFramingLocationMarkEnd";
        public const string menuItemSetFramingLocationMarkLocation = "menuItemSetFramingLocationMarkLocation";
        public const string menuItemSetFramingLocationMarkStart = "menuItemSetFramingLocationMarkStart";
        public const string menuItemSetSwingDirection = "menuItemSetSwingDirection";
        public const string menuItemSetZone = "menuItemSetZone";
        public const string menuItemShowElementById = "menuItemShowElementById";
        public const string menuItemShowGeneralParameterCreationForm = "menuItemShowGeneralParameterCreationForm";
        public const string menuItemShowRoomData = "menuItemShowRoomData";
        /// <summary>
        /// ShowRoomData and ShowRoomDataLessWall share a prefix, so only a whole-string comparison
        /// tells them apart.
        /// </summary>
        public const string menuItemShowRoomDataLessWall = "menuItemShowRoomDataLessWall";
        /// <summary>
        /// Rooms is plural here, unlike the two keys above, and the value keeps that form.
        /// </summary>
        public const string menuItemShowRoomsDataByCeilingHeight = "menuItemShowRoomsDataByCeilingHeight";
        public const string menuItemSort = "menuItemSort";
        public const string menuItemSortMark = "menuItemSortMark";
        public const string menuItemUnhideHiddenElements = "menuItemUnhideHiddenElements";
        public const string menuItemWriteCurrentDate = "menuItemWriteCurrentDate";
        public const string menuItemWriteHandFlipOrientation = "menuItemWriteHandFlipOrientation";
    }
}
