/*
 * Builds the dockable command menu for the sort-and-mark tools. It first fixes the localization
 * language, then creates one DockableMenuItem per command and gathers them into five
 * DocableMenuGroup objects, which are returned as a single DocableMenu. Every item is built the
 * same way: the command type's full name is passed twice, along with a localized caption and the
 * path of the executing assembly, so each entry points at a command class in this assembly. Groups
 * are added in this order: configure paths, renumbering, orientation/swing, calculation, help.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.Products;
using BrinoNo.Utilities.AppDomainUtils;
using Ac.AppApi.Models.Menu;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SortMark.Commands;
using System.Reflection;
using Ac.Mui;
using crCommands = BrinoNo.Revit.SortMark.Commands;

namespace BrinoNo.Revit.SortMark.Menu
{
    public class DocableAppLauncher : IDocableMenuCreator
    {
        //---- Methods ---- //
        public DocableAppLauncher() { }
        public DocableMenu CreateDocableAplicationMenus(UIApplication uiApp)
        {
            // --- Lenguage settings --- //
            var desiredLanguage = ConfigAppDomain.GetDesiredLanguage("en");
            // The language has to be set before the first Localization.GetString call, because
            // every caption and tooltip below is looked up after this point.
            Localization.Language = desiredLanguage;

            // --- Assembly info --- //
            var assemPath = Assembly.GetExecutingAssembly().Location;

            // --- Docable menu --- //
            var docableMenu = new DocableMenu();

            // ---  Configure Paths --- //
            var cmdConfigPaths = new DockableMenuItem(typeof(cConfigurePaths).FullName,
                        Localization.GetString("cConfigurePaths"), assemPath, typeof(cConfigurePaths).FullName);
            // ToolTip and LongDescription use the same resource key here, so both show identical
            // text. Most other items use separate short and long keys.
            cmdConfigPaths.ToolTip = Localization.GetString("cConfigurePathsTooltip");
            cmdConfigPaths.LongDescription = Localization.GetString("cConfigurePathsTooltip");
            // The configure-paths item reuses the Element_Numbering tooltip image, as do several
            // renumbering items below.
            cmdConfigPaths.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Element_Numbering;

            // --- 0. Configure paths --- //
            var gConfigPaths = new DocableMenuGroup();

            // Group captions are set through Definition.Text. This caption reuses the item's own
            // key, so the group and its only command share a label.
            gConfigPaths.Definition.Text = Localization.GetString("cConfigurePaths");

            gConfigPaths.MenuItems.Add(cmdConfigPaths);
            // Because this group is added first, it is the first entry in MenuGroups.
            docableMenu.MenuGroups.Add(gConfigPaths);

            // --- 1. Renumber elements --- //
            var cmdSortGrids = new DockableMenuItem(typeof(cSortGrids).FullName,
                        Localization.GetString("menuItemSortGrids"), assemPath, typeof(cSortGrids).FullName);
            // Grids follow the usual item pattern: a short tooltip key, a longer "Long" key, and a
            // default tooltip image.
            cmdSortGrids.ToolTip = Localization.GetString("toolTipsSortGrids");
            cmdSortGrids.LongDescription = Localization.GetString("toolTipsSortGridsLong");
            cmdSortGrids.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Sort_Grids;
            // The Russian image replaces the default only when the installed package's language is
            // exactly "ru". This test reads CurrentPackage, not desiredLanguage, so the image
            // follows the installed package even if the interface language set above is different.
            if (CurrentPackage.InstalledPackage.Language == "ru")
            {
                cmdSortGrids.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Sort_GridsRU;
            }

            // Rooms repeat the grids pattern: localized caption, short and long tooltips, then a
            // default image swapped for a Russian one under the same "ru" test.
            var cmdSortRooms = new DockableMenuItem(typeof(cSortRooms).FullName,
                        Localization.GetString("menuItemSortRooms"), assemPath, typeof(cSortRooms).FullName);
            cmdSortRooms.ToolTip = Localization.GetString("toolTipsSortRooms");
            cmdSortRooms.LongDescription = Localization.GetString("toolTipsSortRoomsLong");
            cmdSortRooms.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Room_Numbering;
            if (CurrentPackage.InstalledPackage.Language == "ru")
            {
                cmdSortRooms.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Room_NumberingRU;
            }

            // Spaces use the same pattern and the same "ru" image swap as rooms.
            var cmdSortSpaces = new DockableMenuItem(typeof(cSortSpaces).FullName,
                        Localization.GetString("menuItemSortSpaces"), assemPath, typeof(cSortSpaces).FullName);
            cmdSortSpaces.ToolTip = Localization.GetString("toolTipsSortSpaces");
            cmdSortSpaces.LongDescription = Localization.GetString("toolTipsSortSpacesLong");
            cmdSortSpaces.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Space_Numbering;
            if (CurrentPackage.InstalledPackage.Language == "ru")
            {
                cmdSortSpaces.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Space_NumberingRU;
            }

            // Sheets have no Russian image variant, so their tooltip image is the same in every
            // language.
            var cmdSortSheets = new DockableMenuItem(typeof(cSortSheets).FullName,
                        Localization.GetString("menuItemSortSheets"), assemPath, typeof(cSortSheets).FullName);
            cmdSortSheets.ToolTip = Localization.GetString("toolTipsSortSheets");
            cmdSortSheets.LongDescription = Localization.GetString("toolTipsSortSheetsLong");
            cmdSortSheets.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Sheet_Numbering;

            // The element, one-by-one, batch setup, QR/barcode and clear-data items all reuse the
            // Element_Numbering image, with no language switch.
            var cmdSortElements = new DockableMenuItem(typeof(cSortElements).FullName,
                        Localization.GetString("menuItemSortElements"), assemPath, typeof(cSortElements).FullName);
            cmdSortElements.ToolTip = Localization.GetString("toolTipsSortElements");
            cmdSortElements.LongDescription = Localization.GetString("toolTipsSortElementsLong");
            cmdSortElements.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Element_Numbering;

            // The caption key here is the command class name itself, while the tooltip keys follow
            // the usual toolTips prefix.
            var cmdSortElementsByMarkOneByOne = new DockableMenuItem(typeof(cSortElementsByMarkOneByOne).FullName,
                       Localization.GetString("cSortElementsByMarkOneByOne"), assemPath, typeof(cSortElementsByMarkOneByOne).FullName);
            cmdSortElementsByMarkOneByOne.ToolTip = Localization.GetString("toolTipsSortElementsByMarkOneByOne");
            cmdSortElementsByMarkOneByOne.LongDescription = Localization.GetString("toolTipsSortElementsByMarkOneByOneLong");
            cmdSortElementsByMarkOneByOne.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Element_Numbering;

            // This command and the two after it are referenced through the crCommands alias, which
            // names the same namespace as the plain using directive. The ToolTip key here differs
            // from the LongDescription key.
            var cmdElementsBatchNumberingSetup = new DockableMenuItem(typeof(crCommands.cElementsBatchNumberingSetup).FullName,
                       Localization.GetString("cElementsBatchNumbering"), assemPath, typeof(crCommands.cElementsBatchNumberingSetup).FullName);
            cmdElementsBatchNumberingSetup.ToolTip = Localization.GetString("toolTipLongElementsBatchNumbering");
            cmdElementsBatchNumberingSetup.LongDescription = Localization.GetString("toolTipLongElementsBatchNumberingSetup");
            cmdElementsBatchNumberingSetup.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Element_Numbering;

            // The caption key matches the command class name; the long tooltip uses the Long
            // suffix.
            var cmdCreateQrBarcode = new DockableMenuItem(typeof(crCommands.cQrBarcodeGenerator).FullName,
                       Localization.GetString("cQrBarcodeGenerator"), assemPath, typeof(crCommands.cQrBarcodeGenerator).FullName);
            cmdCreateQrBarcode.ToolTip = Localization.GetString("toolTipQrBarcodeGenerator");
            cmdCreateQrBarcode.LongDescription = Localization.GetString("toolTipQrBarcodeGeneratorLong");
            cmdCreateQrBarcode.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Element_Numbering;

            // The caption and tooltip keys for clearing previous sort data use "commandClear..."
            // and "toolTipLong..." forms rather than the item-type prefixes.
            var cmdClearPreviousSortDataFromElements = new DockableMenuItem(typeof(crCommands.cClearPreviousSortDataFromElements).FullName,
                Localization.GetString("commandClearPreviousSortDataFromElements")
                , assemPath, typeof(crCommands.cClearPreviousSortDataFromElements).FullName);
            cmdClearPreviousSortDataFromElements.ToolTip = Localization.GetString("toolTipClearPreviousSortDataFromElements");
            cmdClearPreviousSortDataFromElements.LongDescription = Localization.GetString("toolTipLongClearPreviousSortDataFromElements");
            cmdClearPreviousSortDataFromElements.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Element_Numbering;

            // --- 2. Renumber elements by location --- //
            var gRenumberElements = new DocableMenuGroup();

            // This group gathers nine commands. They are stored in MenuItems in the order they are
            // added below.
            gRenumberElements.Definition.Text = Localization.GetString("globalCaptionrenumberElements");

            gRenumberElements.MenuItems.Add(cmdSortGrids);
            gRenumberElements.MenuItems.Add(cmdSortRooms);
            gRenumberElements.MenuItems.Add(cmdSortSpaces);
            gRenumberElements.MenuItems.Add(cmdSortSheets);
            gRenumberElements.MenuItems.Add(cmdSortElements);
            gRenumberElements.MenuItems.Add(cmdSortElementsByMarkOneByOne);
            gRenumberElements.MenuItems.Add(cmdElementsBatchNumberingSetup);
            gRenumberElements.MenuItems.Add(cmdCreateQrBarcode);
            // Clearing previous sort data is added last in the renumbering group.
            gRenumberElements.MenuItems.Add(cmdClearPreviousSortDataFromElements);

            // The renumbering group becomes the second group of the menu.
            docableMenu.MenuGroups.Add(gRenumberElements);

            // --- 2. Write orientation --- //
            var cmdWriteSwingDirection = new DockableMenuItem(typeof(cWriteSwingDirection).FullName,
                        Localization.GetString("menuItemWriteSwingDirection"), assemPath, typeof(cWriteSwingDirection).FullName);
            // The three orientation items all take part in the "ru" image swap, each with its own
            // Russian image.
            cmdWriteSwingDirection.ToolTip = Localization.GetString("toolTipsWriteSwingDirection");
            cmdWriteSwingDirection.LongDescription = Localization.GetString("toolTipsWriteSwingDirectionLong");
            cmdWriteSwingDirection.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Swing_Direction;
            if (CurrentPackage.InstalledPackage.Language == "ru")
            {
                cmdWriteSwingDirection.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Swing_DirectionRU;
            }

            // Hand/flip orientation uses the FlipMirror_Orientation image pair.
            var cmdWriteHandFlipOrientation = new DockableMenuItem(typeof(cWriteHandFlipOrientation).FullName,
                Localization.GetString("menuItemWriteHandFlipOrientation"), assemPath, typeof(cWriteHandFlipOrientation).FullName);
            cmdWriteHandFlipOrientation.ToolTip = Localization.GetString("toolTipsWriteHandFlipOrientation");
            cmdWriteHandFlipOrientation.LongDescription = Localization.GetString("toolTipsWriteHandFlipOrientationLong");
            cmdWriteHandFlipOrientation.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.FlipMirror_Orientation;
            if (CurrentPackage.InstalledPackage.Language == "ru")
            {
                cmdWriteHandFlipOrientation.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.FlipMirror_OrientationRU;
            }

            // The plain orientation item uses the Orientation / OrientationRU image pair.
            var cmdWriteOrientation = new DockableMenuItem(typeof(cWriteOrientation).FullName,
                Localization.GetString("menuItemWriteOrientation"), assemPath, typeof(cWriteOrientation).FullName);
            cmdWriteOrientation.ToolTip = Localization.GetString("toolTipsWriteOrientation");
            cmdWriteOrientation.LongDescription = Localization.GetString("toolTipsWriteOrientationLong");
            cmdWriteOrientation.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Orientation;
            if (CurrentPackage.InstalledPackage.Language == "ru")
            {
                cmdWriteOrientation.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.OrientationRU;
            }

            var gMarkSwingDirection = new DocableMenuGroup();

            // Unlike every other caption lookup, this call passes a second argument, the literal
            // "Orientation/Swing".
            gMarkSwingDirection.Definition.Text = Localization.GetString("groupOrientationSwing", "Orientation/Swing");

            gMarkSwingDirection.MenuItems.Add(cmdWriteSwingDirection);
            gMarkSwingDirection.MenuItems.Add(cmdWriteHandFlipOrientation);
            gMarkSwingDirection.MenuItems.Add(cmdWriteOrientation);

            // The orientation/swing group is third, after renumbering.
            docableMenu.MenuGroups.Add(gMarkSwingDirection);

            // --- 3. Calculate --- //
            var cmdCalculateElevations = new DockableMenuItem(typeof(cCalculateElevations).FullName,
                        Localization.GetString("menuItemCalculateElevations"), assemPath, typeof(cCalculateElevations).FullName);
            // Elevations use the Sort_Mark_Z image and coordinates use Sort_Mark_XY. Neither has a
            // Russian variant.
            cmdCalculateElevations.ToolTip = Localization.GetString("toolTipsCalculateElevations");
            cmdCalculateElevations.LongDescription = Localization.GetString("toolTipsCalculateElevationsLong");
            cmdCalculateElevations.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Sort_Mark_Z;

            var cmdCalculateCoordinates = new DockableMenuItem(typeof(cCalculateCoordinates).FullName,
                Localization.GetString("menuItemCalculateCoordinates"), assemPath, typeof(cCalculateCoordinates).FullName);
            cmdCalculateCoordinates.ToolTip = Localization.GetString("toolTipsCalculateCoordinates");
            cmdCalculateCoordinates.LongDescription = Localization.GetString("toolTipsCalculateCoordinatesLong");
            cmdCalculateCoordinates.ToolTipImage = BrinoNo.Revit.SortMark.Resources.ToolTipsImages.ToolTipsImages.Sort_Mark_XY;


            // The calculation group holds only the elevations and coordinates commands.
            var gCalculateUpdate = new DocableMenuGroup();

            gCalculateUpdate.Definition.Text = Localization.GetString("globalCaptionCalculate");

            gCalculateUpdate.MenuItems.Add(cmdCalculateElevations);
            gCalculateUpdate.MenuItems.Add(cmdCalculateCoordinates);

            // The calculation group is added fourth.
            docableMenu.MenuGroups.Add(gCalculateUpdate);
            
            // --- 4. Help --- //
            var cmdHelpDocumentation = new DockableMenuItem(
                typeof(cEHelp).FullName,
                Localization.GetString("menuItemEHelp"),
                assemPath,
                typeof(cEHelp).FullName,
                Properties.Resources.icon_16x16_help);

            // Both help items use the five-argument constructor, which also takes a 16x16 icon
            // from Properties.Resources. Unlike the other commands, they get no tooltip, long
            // description or tooltip image.
            var cmdHelpAbout = new DockableMenuItem(
                typeof(cAbout).FullName,
                Localization.GetString("menuItemAbout"),
                assemPath,
                typeof(cAbout).FullName,
                Properties.Resources.icon_16x16_about1);

            var gHelp = new DocableMenuGroup();

            // This caption is a fixed English string, not a Localization lookup, so it reads
            // "Help" in every language.
            gHelp.Definition.Text = "Help";

            gHelp.MenuItems.Add(cmdHelpDocumentation);
            gHelp.MenuItems.Add(cmdHelpAbout);

            // The help group is added last, so it is the final entry in MenuGroups.
            docableMenu.MenuGroups.Add(gHelp);

            // Nothing is cached, so each call builds fresh item and group objects.
            return docableMenu;
        }
    }
}
