/*
 * Builds the WPF menu entries for a side menu and a cell context menu, and keeps the side entries'
 * enabled state and visibility in step with the user's selection and the shown categories. The
 * constructor subscribes to a Prism data-grid selection event, then builds the side list of
 * top-level items, separators and four submenu groups, then builds a separate context list. Every
 * named top-level side item is indexed by its Name in a dictionary. The selection handler enables
 * or disables items through that index. ManageMenuItemsVisibilityByCategories collapses
 * category-specific commands through the same index and then tidies the separators. Context items
 * are never indexed, so neither handler touches them.
 */
using BrinoNo.BimTreeCore.UI.Events;
using BrinoNo.BimTreeCore.UI.Model;
using BrinoNo.Common.Excecutors.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.BIDGUI;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BrinoNo.BimTreeCore.ViewModels.MenuManager
{
    /// <summary>
    /// Holds only the controls and their enabled and visible state. Whatever displays the two lists
    /// binds to SideMenuItems and ContextMenuItems.
    /// </summary>
    public class BimTreeMenuViewModel : ViewModelBaseWithUIValidation
    {
        private DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Index of the top-level side items by control Name, filled once at the end of
        /// InitMenuItems. Keys are exactly the names passed to CreateMenuItem, so lookups such as
        /// EnableCommand must use the same constant or literal. Submenu children and all context
        /// items are absent from it.
        /// </summary>
        private Dictionary<string, Control> _menuItems = new Dictionary<string, Control>();

        /// <summary>
        /// Items are appended to this list in place during construction. ManageSeparatorsVisibility
        /// and GetNextVisibleItem read the field directly, while _menuItems is built only once from
        /// it. A list assigned later through the setter is therefore neither indexed nor disabled.
        /// </summary>
        private List<Control> _sideMenuItems = new List<Control>();
        public List<Control> SideMenuItems
        {
            get { return _sideMenuItems; }
            set { SetProperty(ref _sideMenuItems, value); }
        }

        /// <summary>
        /// Backing list for the context menu, filled by InitContextMenuItems with its own MenuItem
        /// instances.
        /// </summary>
        private List<Control> _contextMenuItems = new List<Control>();
        public List<Control> ContextMenuItems
        {
            get { return _contextMenuItems; }
            set { SetProperty(ref _contextMenuItems, value); }
        }
        /// <summary>
        /// The handler only finds items once InitMenuItems has filled _menuItems. InitMenuItems
        /// must also run before any enable or visibility call, because every later lookup goes
        /// through _menuItems.
        /// </summary>
        public BimTreeMenuViewModel(DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            SubscribeEvents();
            InitMenuItems();
            InitContextMenuItems();


        }
        private void SubscribeEvents()
        {
            // With this overload Prism calls the handler on the publishing thread and holds the
            // subscriber by a weak reference. The handler changes WPF controls, so the event has
            // to be published on the UI thread; otherwise the cross-thread access throws and the
            // handler's catch swallows it.
            _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>().Subscribe(DataGridSelectionChanged);
        }

        /// <summary>
        /// Builds the side menu in display order. Each CreateMenuItem call fixes a control Name,
        /// which later becomes the lookup key, and a translation code for the header. The two are
        /// often the same constant but not always. Separators split the list into groups that
        /// ManageSeparatorsVisibility later tidies.
        /// </summary>
        private void InitMenuItems()
        {
            // The name and the translation code are both the literal
            // "menuItemCreateUpdateSchedule", so this item is keyed by that literal rather than by
            // a GlobalConstants entry.
            var menuItemCreateUpdateSchedule = CreateMenuItem("menuItemCreateUpdateSchedule", "menuItemCreateUpdateSchedule");
            SideMenuItems.Add(menuItemCreateUpdateSchedule);

            var menuItemInsertElements = CreateMenuItem(GlobalConstants.menuItemInsertElements, "CommandInsertElements"); //вставка элементов по распределительной ведомости
            SideMenuItems.Add(menuItemInsertElements);

            SideMenuItems.Add(new Separator());

            // Adds a parent item with two room-data entries in its submenu. Only the parent is
            // registered in _menuItems, so the whole group is shown or collapsed through
            // GlobalConstants.menuItemShowRoomData.
            SideMenuItems.Add(CreateShowRoomDataMenuItems()
                );

            SideMenuItems.Add(new Separator());


            var menuItemFilterSelectedElemnts = CreateMenuItem(GlobalConstants.menuItemFilterSelectedElemnts, "menuItemShowSelectedElements");
            SideMenuItems.Add(menuItemFilterSelectedElemnts);

            SideMenuItems.Add(new Separator());


            var menuItemChangeValue = CreateMenuItem(GlobalConstants.menuItemChangeValue, GlobalConstants.menuItemChangeValue);  // показать форму изменения данных
            SideMenuItems.Add(menuItemChangeValue);

            var menuItemDeleteRows = CreateMenuItem(GlobalConstants.menuItemDeleteRows, GlobalConstants.menuItemDeleteRows);  // удаление выделенных строк из таблицы
            SideMenuItems.Add(menuItemDeleteRows);

            SideMenuItems.Add(new Separator());

            var menuItemRenameTypeNameByConfiguration = CreateMenuItem(GlobalConstants.menuItemRenameTypeNameByConfiguration, GlobalConstants.menuItemRenameTypeNameByConfiguration);  // показать форму переименования типоразмеоров по шаблону
            SideMenuItems.Add(menuItemRenameTypeNameByConfiguration);

            SideMenuItems.Add(new Separator());


            var menuItemChangeType = CreateMenuItem(GlobalConstants.menuItemChangeType, GlobalConstants.menuItemChangeType);  // показать форму изменения типоразмера
            SideMenuItems.Add(menuItemChangeType);

            var menuItemReplaceType = CreateMenuItem(GlobalConstants.menuItemReplaceType, "menuItemReplaceElement"); //по имени типа
            SideMenuItems.Add(menuItemReplaceType);

            var menuItemReplaceElementWithMapping = CreateMenuItem(GlobalConstants.menuItemReplaceElementWithMapping, GlobalConstants.menuItemReplaceElementWithMapping); //по файлу отображения
            SideMenuItems.Add(menuItemReplaceElementWithMapping);

            var menuItemReplaceNestedType = CreateMenuItem(GlobalConstants.menuItemReplaceNestedType, GlobalConstants.menuItemReplaceNestedType); //вложенный элемент
            SideMenuItems.Add(menuItemReplaceNestedType);

            var menuItemReplaceWindow = CreateMenuItem(GlobalConstants.menuItemReplaceWindow, GlobalConstants.menuItemReplaceWindow); //заменить окно
            SideMenuItems.Add(menuItemReplaceWindow);

            var menuItemReplaceDoor = CreateMenuItem(GlobalConstants.menuItemReplaceDoor, GlobalConstants.menuItemReplaceDoor); //заменить дверь
            SideMenuItems.Add(menuItemReplaceDoor);

            var menuItemReplaceCurtainWallWithWindow = CreateMenuItem(GlobalConstants.menuItemReplaceCurtainWallWithWindow, GlobalConstants.menuItemReplaceCurtainWallWithWindow); // заменить импосту витража на окно
            SideMenuItems.Add(menuItemReplaceCurtainWallWithWindow);

            SideMenuItems.Add(new Separator());


            var menuItemWriteHandFlipOrientation = CreateMenuItem(GlobalConstants.menuItemWriteHandFlipOrientation, GlobalConstants.menuItemWriteHandFlipOrientation);  //вписать противоположную ориентацию
            SideMenuItems.Add(menuItemWriteHandFlipOrientation);

            var menuItemCalculateOrientation = CreateMenuItem(GlobalConstants.menuItemCalculateOrientation, GlobalConstants.menuItemCalculateOrientation); //определить ориентацию
            SideMenuItems.Add(menuItemCalculateOrientation);

            var menuItemCalculateOrientationConf = CreateMenuItem(GlobalConstants.menuItemCalculateOrientationConf, GlobalConstants.menuItemCalculateOrientationConf);  //определить ориентацию. Конфигурация
            SideMenuItems.Add(menuItemCalculateOrientationConf);

            // Each of these three calls adds one parent item with its own submenu. As with the
            // room-data group, the children are reachable only through their parent and are not
            // indexed.
            SideMenuItems.Add(CreateCalculateElevations()); // данные об отметках
            SideMenuItems.Add(CreateCalculateCoordinatesMenuItems()); // данные о координатах
            SideMenuItems.Add(CreateSetFramingLocationMartMenuItems()); // парамеры оси

            var menuItemSetSwingDirection = CreateMenuItem(GlobalConstants.menuItemSetSwingDirection, GlobalConstants.menuItemSetSwingDirection);  // установка ориентации окна дверей
            SideMenuItems.Add(menuItemSetSwingDirection);

            var menuItemCopyHostElementMark = CreateMenuItem(GlobalConstants.menuItemCopyHostElementMark, GlobalConstants.menuItemCopyHostElementMark); // согласовать марки помещений
            SideMenuItems.Add(menuItemCopyHostElementMark);

            SideMenuItems.Add(new Separator());

            var menuItemCalculateAreas = CreateMenuItem(GlobalConstants.menuItemCalculateAreas, GlobalConstants.menuItemCalculateAreas); //рассчитать расход
            SideMenuItems.Add(menuItemCalculateAreas);

            var menuItemSetZone = CreateMenuItem(GlobalConstants.menuItemSetZone, GlobalConstants.menuItemSetZone); //назначить зону
            SideMenuItems.Add(menuItemSetZone);


            SideMenuItems.Add(new Separator());

            var menuItemSortMark = CreateMenuItem(GlobalConstants.menuItemSortMark, "FormSortMark_TabPageSortMark");
            SideMenuItems.Add(menuItemSortMark);

            SideMenuItems.Add(new Separator());

            var menuItemCopyValue = CreateMenuItem(GlobalConstants.menuItemCopyValue, GlobalConstants.menuItemCopyValue); //скопировать даанные
            SideMenuItems.Add(menuItemCopyValue);


            SideMenuItems.Add(new Separator());

            var menuItemCopyValueFromHost = CreateMenuItem(GlobalConstants.menuItemCopyValueFromHost, GlobalConstants.menuItemCopyValueFromHost); //скопировать данные основы
            SideMenuItems.Add(menuItemCopyValueFromHost);

            var menuItemCopyValueFromRoom = CreateMenuItem(GlobalConstants.menuItemCopyValueFromRoom, GlobalConstants.menuItemCopyValueFromRoom); //скопировать данные помещений
            SideMenuItems.Add(menuItemCopyValueFromRoom);

            var menuItemCopyValueFromSpace = CreateMenuItem(GlobalConstants.menuItemCopyValueFromSpace, GlobalConstants.menuItemCopyValueFromSpace); //скопировать данные пространств
            SideMenuItems.Add(menuItemCopyValueFromSpace);

            SideMenuItems.Add(new Separator());

            var menuItemCalculateValue = CreateMenuItem(GlobalConstants.menuItemCalculateValue, GlobalConstants.menuItemCalculateValue);  //перенумерация
            SideMenuItems.Add(menuItemCalculateValue);

            SideMenuItems.Add(new Separator());

            var menuItemWriteCurrentDate = CreateMenuItem(GlobalConstants.menuItemWriteCurrentDate, GlobalConstants.menuItemWriteCurrentDate);  //вписать текущую дату
            SideMenuItems.Add(menuItemWriteCurrentDate);


            SideMenuItems.Add(new Separator());

            var menuItemCreateSharedParameters = CreateMenuItem(GlobalConstants.menuItemCreateSharedParameters, "globalCaptionCreateNewSharedParameter");
            SideMenuItems.Add(menuItemCreateSharedParameters);

            SideMenuItems.Add(new Separator());


            var menuItemSelectColumn = CreateMenuItem(GlobalConstants.menuItemSelectColumn, GlobalConstants.menuItemSelectColumn); // выделить столбец
            SideMenuItems.Add(menuItemSelectColumn);

            var menuItemFilterBySelectedData = CreateMenuItem(GlobalConstants.menuItemFilterBySelectedData, GlobalConstants.menuItemFilterBySelectedData); // отобразить по данному значению
            SideMenuItems.Add(menuItemFilterBySelectedData);

            var menuItemDistinctValues = CreateMenuItem(GlobalConstants.menuItemDistinctValues, GlobalConstants.menuItemDistinctValues); // уникальные значения
            SideMenuItems.Add(menuItemDistinctValues);

            var menuItemRemoveFilter = CreateMenuItem(GlobalConstants.menuItemRemoveFilter, GlobalConstants.menuItemRemoveFilter); // убрать фильтр
            SideMenuItems.Add(menuItemRemoveFilter);

            var menuItemSort = CreateMenuItem(GlobalConstants.menuItemSort, GlobalConstants.menuItemSort);  // сортировка
            SideMenuItems.Add(menuItemSort);

            SideMenuItems.Add(new Separator());

            var menuItemCopyToClipboard = CreateMenuItem(GlobalConstants.menuItemCopyToClipboard, GlobalConstants.menuItemCopyToClipboard); // скопировать в буфер обмена по данному значению
            SideMenuItems.Add(menuItemCopyToClipboard);

            SideMenuItems.Add(new Separator());

            var menuItemCopy = CreateMenuItem(GlobalConstants.menuItemCopy, GlobalConstants.menuItemCopy);  // копировать ячейку таблицы
            SideMenuItems.Add(menuItemCopy);

            var menuItemPaste = CreateMenuItem(GlobalConstants.menuItemPaste, GlobalConstants.menuItemPaste);  // вставить ячейку таблицы
            SideMenuItems.Add(menuItemPaste);

            SideMenuItems.Add(new Separator());

            //Обновить вид
            var menuItemRefreshView = CreateMenuItem(GlobalConstants.menuItemRefreshView, GlobalConstants.menuItemRefreshView);
            SideMenuItems.Add(menuItemRefreshView);

            //Перейти к элементу по ID
            var menuItemShowElementById = CreateMenuItem(GlobalConstants.menuItemShowElementById, GlobalConstants.menuItemShowElementById);
            SideMenuItems.Add(menuItemShowElementById);

            //Выделить выбранные элементы в активном виде
            var menuItemIsolateSelectedElementsInActiveView = CreateMenuItem(GlobalConstants.menuItemIsolateSelectedElementsInActiveView, GlobalConstants.menuItemIsolateSelectedElementsInActiveView);
            SideMenuItems.Add(menuItemIsolateSelectedElementsInActiveView);

            //Отменить скрытые элементы
            var menuItemUnhideHiddenElements = CreateMenuItem(GlobalConstants.menuItemUnhideHiddenElements, GlobalConstants.menuItemUnhideHiddenElements);
            SideMenuItems.Add(menuItemUnhideHiddenElements);

            // Registers every non-separator top-level item by Name. Separators are skipped because
            // they are not commands and are never given a name, so several of them would collide
            // on one key. Dictionary.Add throws on a duplicate key, so two side items with the
            // same name would make the constructor throw.
            foreach (Control c in SideMenuItems)
            {
                if (c is Separator)
                    continue;
                _menuItems.Add(c.Name, c);
            }
            // Everything starts disabled. Items are enabled only by DataGridSelectionChanged once
            // a non-empty selection arrives.
            foreach (KeyValuePair<string, Control> item in _menuItems)
            {
                item.Value.IsEnabled = false;
            }
        }
        /// <summary>
        /// Creates the coordinate group, a parent with six children: shared and project
        /// coordinates, each by start, middle and end point. The children use literal names and are
        /// returned only inside the parent, so SetVisibleCommand and EnableCommand can reach only
        /// the parent's name.
        /// </summary>
        private Control CreateCalculateCoordinatesMenuItems()
        {
            var menuItemSharedByStartPoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesSharedByStartPoint, "menuItemSharedByStartPoint");
            var menuItemSharedByMiddlePoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesSharedByMiddlePoint, "menuItemSharedByMiddlePoint");
            var menuItemSharedByEndPoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesSharedByEndPoint, "menuItemSharedByEndPoint");

            var menuItemProjectByStartPoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesProjectByStartPoint, "menuItemProjectByStartPoint");
            var menuItemProjectByMiddlePoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesProjectByMiddlePoint, "menuItemProjectByMiddlePoint");
            var menuItemProjectByEndPoint = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinatesProjectByEndPoint, "menuItemProjectByEndPoint");

            var menuItemCalculateCoordinates = CreateMenuItem(GlobalConstants.menuItemCalculateCoordinates, GlobalConstants.menuItemCalculateCoordinates);
            // Children appear in the submenu in the order they are added here, shared first and
            // then project.
            menuItemCalculateCoordinates.Items.Add(menuItemSharedByStartPoint);
            menuItemCalculateCoordinates.Items.Add(menuItemSharedByMiddlePoint);
            menuItemCalculateCoordinates.Items.Add(menuItemSharedByEndPoint);
            menuItemCalculateCoordinates.Items.Add(menuItemProjectByStartPoint);
            menuItemCalculateCoordinates.Items.Add(menuItemProjectByMiddlePoint);
            menuItemCalculateCoordinates.Items.Add(menuItemProjectByEndPoint);

            return menuItemCalculateCoordinates;
        }
        /// <summary>
        /// Creates the framing location mark group, a parent with start, location and end children.
        /// The parent's name is the one ManageMenuItemsVisibilityByCategories shows or collapses
        /// for framing and mullion categories.
        /// </summary>
        private Control CreateSetFramingLocationMartMenuItems()
        {
            var menuItemSetStart = CreateMenuItem(GlobalConstants.menuItemSetFramingLocationMarkStart, GlobalConstants.menuItemSetFramingLocationMarkStart);
            var menuItemSetLocationMark = CreateMenuItem(GlobalConstants.menuItemSetFramingLocationMarkLocation, GlobalConstants.menuItemSetFramingLocationMarkLocation);
            var menuItemSetEnd = CreateMenuItem(GlobalConstants.menuItemSetFramingLocationMarkEnd, GlobalConstants.menuItemSetFramingLocationMarkEnd);

            var menuItemSetFramingLocationMark = CreateMenuItem(GlobalConstants.menuItemSetFramingLocationMark, GlobalConstants.menuItemSetFramingLocationMark);
            menuItemSetFramingLocationMark.Items.Add(menuItemSetStart);
            menuItemSetFramingLocationMark.Items.Add(menuItemSetLocationMark);
            menuItemSetFramingLocationMark.Items.Add(menuItemSetEnd);

            return menuItemSetFramingLocationMark;
        }

        /// <summary>
        /// Creates the room-data parent with two children. The parent's Name is
        /// GlobalConstants.menuItemShowRoomData, but its translation code is the literal
        /// "menuItemShowRoomsData". The header is therefore looked up under a different key from
        /// the one used for visibility.
        /// </summary>
        private Control CreateShowRoomDataMenuItems()
        {
            var menuItemShowRoomDataLessWall = CreateMenuItem(GlobalConstants.menuItemShowRoomDataLessWall, GlobalConstants.menuItemShowRoomDataLessWall);
            var menuItemShowRoomsDataByCeilingHeight = CreateMenuItem(GlobalConstants.menuItemShowRoomsDataByCeilingHeight, GlobalConstants.menuItemShowRoomsDataByCeilingHeight);

            var menuItemShowRoomData = CreateMenuItem(GlobalConstants.menuItemShowRoomData, "menuItemShowRoomsData");
            menuItemShowRoomData.Items.Add(menuItemShowRoomDataLessWall);
            menuItemShowRoomData.Items.Add(menuItemShowRoomsDataByCeilingHeight);

            return menuItemShowRoomData;
        }

        /// <summary>
        /// Creates the elevation group, a parent with six children: top and bottom for each of
        /// shared, project and level. It is returned as Control so it can be added straight to
        /// SideMenuItems.
        /// </summary>
        private Control CreateCalculateElevations()
        {
            var menuItemCalculateElevationsSharedTop = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsSharedTop, GlobalConstants.menuItemCalculateElevationsSharedTop);
            var menuItemCalculateElevationsSharedBottom = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsSharedBottom, GlobalConstants.menuItemCalculateElevationsSharedBottom);

            var menuItemCalculateElevationsProjectTop = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsProjectTop, GlobalConstants.menuItemCalculateElevationsProjectTop);
            var menuItemCalculateElevationsProjectBottom = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsProjectBottom, GlobalConstants.menuItemCalculateElevationsProjectBottom);
            var menuItemCalculateElevationsLevelTop = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsLevelTop, GlobalConstants.menuItemCalculateElevationsLevelTop);
            var menuItemCalculateElevationsLevelBottom = CreateMenuItem(GlobalConstants.menuItemCalculateElevationsLevelBottom, GlobalConstants.menuItemCalculateElevationsLevelBottom);

            var menuItemCalculateElevations = CreateMenuItem(GlobalConstants.menuItemCalculateElevations, GlobalConstants.menuItemCalculateElevations);
            menuItemCalculateElevations.Items.Add(menuItemCalculateElevationsSharedTop);
            menuItemCalculateElevations.Items.Add(menuItemCalculateElevationsSharedBottom);
            menuItemCalculateElevations.Items.Add(menuItemCalculateElevationsProjectTop);
            menuItemCalculateElevations.Items.Add(menuItemCalculateElevationsProjectBottom);
            menuItemCalculateElevations.Items.Add(menuItemCalculateElevationsLevelTop);
            menuItemCalculateElevations.Items.Add(menuItemCalculateElevationsLevelBottom);

            return menuItemCalculateElevations;
        }

        /// <summary>
        /// Fills the context menu with the same commands as the bottom of the side menu, in the
        /// same order. New instances are needed because a WPF element can have only one logical
        /// parent. None of these are added to _menuItems, so the selection and category handlers
        /// never disable or collapse them. They keep the MenuItem defaults of enabled and visible.
        /// </summary>
        private void InitContextMenuItems()
        {
            var menuItemSelectColumn = CreateMenuItem(GlobalConstants.menuItemSelectColumn, GlobalConstants.menuItemSelectColumn); // выделить столбец
            ContextMenuItems.Add(menuItemSelectColumn);

            var menuItemFilterBySelectedData = CreateMenuItem(GlobalConstants.menuItemFilterBySelectedData, GlobalConstants.menuItemFilterBySelectedData); // отобразить по данному значению
            ContextMenuItems.Add(menuItemFilterBySelectedData);

            var menuItemDistinctValues = CreateMenuItem(GlobalConstants.menuItemDistinctValues, GlobalConstants.menuItemDistinctValues); // уникальные значения
            ContextMenuItems.Add(menuItemDistinctValues);

            var menuItemRemoveFilter = CreateMenuItem(GlobalConstants.menuItemRemoveFilter, GlobalConstants.menuItemRemoveFilter); // убрать фильтр
            ContextMenuItems.Add(menuItemRemoveFilter);

            var menuItemSort = CreateMenuItem(GlobalConstants.menuItemSort, GlobalConstants.menuItemSort);  // сортировка
            ContextMenuItems.Add(menuItemSort);

            ContextMenuItems.Add(new Separator());

            var menuItemCopyToClipboard = CreateMenuItem(GlobalConstants.menuItemCopyToClipboard, GlobalConstants.menuItemCopyToClipboard); // скопировать в буфер обмена по данному значению
            ContextMenuItems.Add(menuItemCopyToClipboard);

            ContextMenuItems.Add(new Separator());


            var menuItemCopy = CreateMenuItem(GlobalConstants.menuItemCopy, GlobalConstants.menuItemCopy);  // копировать ячейку таблицы
            ContextMenuItems.Add(menuItemCopy);

            var menuItemPaste = CreateMenuItem(GlobalConstants.menuItemPaste, GlobalConstants.menuItemPaste);  // вставить ячейку таблицы
            ContextMenuItems.Add(menuItemPaste);


            ContextMenuItems.Add(new Separator());

            //Обновить вид
            var menuItemRefreshView = CreateMenuItem(GlobalConstants.menuItemRefreshView, GlobalConstants.menuItemRefreshView);
            ContextMenuItems.Add(menuItemRefreshView);

            //Перейти к элементу по ID
            var menuItemShowElementById = CreateMenuItem(GlobalConstants.menuItemShowElementById, GlobalConstants.menuItemShowElementById);
            ContextMenuItems.Add(menuItemShowElementById);


            //Выделить выбранные элементы в активном виде
            var menuItemIsolateSelectedElementsInActiveView = CreateMenuItem(GlobalConstants.menuItemIsolateSelectedElementsInActiveView, GlobalConstants.menuItemIsolateSelectedElementsInActiveView);
            ContextMenuItems.Add(menuItemIsolateSelectedElementsInActiveView);

            //Отменить скрытые элементы
            var menuItemUnhideHiddenElements = CreateMenuItem(GlobalConstants.menuItemUnhideHiddenElements, GlobalConstants.menuItemUnhideHiddenElements);
            ContextMenuItems.Add(menuItemUnhideHiddenElements);
        }
        /// <summary>
        /// Creates a bare MenuItem with no command or click handler. name becomes its Name, which
        /// is the _menuItems key. mlCode is used only to fetch the header through
        /// TranslationUtilities.GetText, with an empty string as the second argument.
        /// </summary>
        private MenuItem CreateMenuItem(string name, string mlCode)
        {
            var menuItem = new MenuItem();
            menuItem.Name = name;
            menuItem.Header = TranslationUtilities.GetText(mlCode, "");
            return menuItem;
        }

        /// <summary>
        /// Recomputes the enabled state of every indexed side item from scratch on each selection
        /// change, so nothing from the previous selection carries over. Example: three selected
        /// elements enable every indexed item except paste. Exactly one element enables paste as
        /// well. No elements leave everything disabled.
        /// </summary>
        private void DataGridSelectionChanged(DataGridSelectionChangedArgs selectedCellsArgs)
        {
            try
            {
                // If selectedCellsArgs itself is null, the check below throws and the catch
                // swallows it. The items then stay disabled from this loop.
                foreach (KeyValuePair<string, Control> item in _menuItems)
                {
                    item.Value.IsEnabled = false;
                }

                // Returns when IsNullOrEmptyIList reports the element list as null or empty,
                // leaving everything disabled.
                if (selectedCellsArgs.Elements.IsNullOrEmptyIList())
                    return;

                // Enables every indexed item except paste, which is decided separately below.
                foreach (KeyValuePair<string, Control> item in _menuItems)
                {
                    item.Value.IsEnabled = item.Key != GlobalConstants.menuItemPaste;
                }

                // EnableCommand skips without error any of these names that is not a key in
                // _menuItems.
                EnableCommand(GlobalConstants.menuItemRemoveFilter, true);
                EnableCommand(GlobalConstants.menuItemCreateSchedule, true);
                EnableCommand(GlobalConstants.menuItemShowGeneralParameterCreationForm, true);
                EnableCommand(GlobalConstants.menuItemSort, true);
                EnableCommand(GlobalConstants.menuItemDistinctValues, true);
                EnableCommand(GlobalConstants.menuItemCopyToClipboard, true);
                EnableCommand(GlobalConstants.menuItemFilterBySelectedData, true);
                // Paste is allowed only for a single selected element. A Count of 1 enables it; a
                // Count of 2 or more leaves it disabled.
                if (selectedCellsArgs.Elements.Count == 1)
                {
                    EnableCommand(GlobalConstants.menuItemPaste, true);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Shows or collapses the category-specific side commands for the given categories, then
        /// hides separators that would end up adjacent. All registered items are first made
        /// visible, so the item result depends only on this call's list. A null or empty list
        /// returns at once and leaves the previous visibility in place. Exceptions are swallowed,
        /// which can leave a pass half applied.
        /// </summary>
        public void ManageMenuItemsVisibilityByCategories(List<BuiltInCategory> cats)
        {
            try
            {
                if (cats.IsNullOrEmptyIList())
                    return;
                // Separators are not in _menuItems, so this reset does not touch them. A separator
                // hidden by an earlier call stays hidden.
                foreach (KeyValuePair<string, Control> item in _menuItems)
                {
                    item.Value.Visibility = Visibility.Visible;
                }

                // Each rule keeps an item visible only if the list holds one of its categories;
                // items not named in these rules stay visible. Example: cats = [OST_Doors] keeps
                // ReplaceDoor, SetSwingDirection, CalculateAreas, CalculateOrientation and
                // CalculateOrientationConf visible. It collapses SetZone, ShowRoomData,
                // ReplaceCurtainWallWithWindow, ReplaceWindow and SetFramingLocationMark.
                SetVisibleCommand(GlobalConstants.menuItemSetZone, cats.Contains(BuiltInCategory.OST_HVAC_Zones));
                SetVisibleCommand(GlobalConstants.menuItemShowRoomData, cats.Contains(BuiltInCategory.OST_Rooms));
                SetVisibleCommand(GlobalConstants.menuItemReplaceCurtainWallWithWindow, cats.Contains(BuiltInCategory.OST_CurtainWallMullions));
                SetVisibleCommand(GlobalConstants.menuItemReplaceDoor, cats.Contains(BuiltInCategory.OST_Doors));
                SetVisibleCommand(GlobalConstants.menuItemReplaceWindow, cats.Contains(BuiltInCategory.OST_Windows));
                // Mullions count both for this group and for the curtain-wall replacement above,
                // so a list with OST_CurtainWallMullions shows both.
                SetVisibleCommand(GlobalConstants.menuItemSetFramingLocationMark, cats.Contains(BuiltInCategory.OST_StructuralFraming) || cats.Contains(BuiltInCategory.OST_StructuralFramingOther) || cats.Contains(BuiltInCategory.OST_CurtainWallMullions));
                SetVisibleCommand(GlobalConstants.menuItemCalculateAreas, (cats.Contains(BuiltInCategory.OST_Doors) || cats.Contains(BuiltInCategory.OST_MechanicalEquipment)) || cats.Contains(BuiltInCategory.OST_Windows));
                SetVisibleCommand(GlobalConstants.menuItemSetSwingDirection, cats.Contains(BuiltInCategory.OST_Windows) || cats.Contains(BuiltInCategory.OST_Doors));
                SetVisibleCommand(GlobalConstants.menuItemCalculateOrientation, (cats.Contains(BuiltInCategory.OST_Doors) || cats.Contains(BuiltInCategory.OST_MechanicalEquipment)) || cats.Contains(BuiltInCategory.OST_Windows));
                SetVisibleCommand(GlobalConstants.menuItemCalculateOrientationConf, (cats.Contains(BuiltInCategory.OST_Doors) || cats.Contains(BuiltInCategory.OST_MechanicalEquipment)) || cats.Contains(BuiltInCategory.OST_Windows));

                // Runs after the item rules because it decides by the final Visibility of the
                // items.
                ManageSeparatorsVisibility();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Walks the side list and hides a visible separator when it is the last entry, or when the
        /// next visible entry is another separator. Example: [A collapsed, Sep1, B collapsed, Sep2,
        /// C]. At Sep1 the next visible entry is Sep2, so Sep1 is hidden. At Sep2 the next visible
        /// entry is C, so Sep2 stays. Only what follows is checked, so a separator with no visible
        /// item before it stays visible.
        /// </summary>
        private void ManageSeparatorsVisibility()
        {
            try
            {
                for (int i = 0; i < _sideMenuItems.Count; i++)
                {
                    if (_sideMenuItems[i] is Separator)
                    {
                        if (_sideMenuItems[i].Visibility == Visibility.Visible)
                        {
                            // A trailing separator is hidden. The list built in InitMenuItems ends
                            // with a menu item, so this branch applies only if the list ends with
                            // a separator.
                            if (i == _sideMenuItems.Count - 1)
                            {
                                // Hidden, unlike Collapsed, still reserves the separator's layout
                                // space.
                                _sideMenuItems[i].Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                // If nothing visible follows, GetNextVisibleItem returns null,
                                // which is not a Separator, so the separator stays visible.
                                var nextVisibleItem = GetNextVisibleItem(i + 1);
                                if (nextVisibleItem is Separator)
                                {
                                    _sideMenuItems[i].Visibility = Visibility.Hidden;
                                    // Steps back so that the loop's i++ revisits this index. The
                                    // entry is now Hidden, so that visit does nothing and the walk
                                    // continues.
                                    i--;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Returns the first side entry at or after startIndex whose Visibility is Visible,
        /// treating Hidden and Collapsed alike. Returns null when no such entry exists or when an
        /// exception is swallowed.
        /// </summary>
        private Control GetNextVisibleItem(int startIndex)
        {
            try
            {
                for (int i = startIndex; i < _sideMenuItems.Count; i++)
                {
                    if (_sideMenuItems[i].Visibility == Visibility.Visible)
                    {
                        return _sideMenuItems[i];
                    }
                }
            }
            catch
            {

            }

            return null;
        }
        /// <summary>
        /// Sets an indexed item to Visible or Collapsed; Collapsed removes it from layout entirely.
        /// Unknown names are ignored, so a misspelt name changes nothing and raises no error.
        /// </summary>
        private void SetVisibleCommand(string menuItemName, bool visible)
        {
            try
            {
                if (_menuItems.ContainsKey(menuItemName))
                {
                    _menuItems[menuItemName].Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Sets IsEnabled on an indexed item. Names not in _menuItems are ignored without error, so
        /// this cannot reach submenu children or context items.
        /// </summary>
        private void EnableCommand(string menuItemName, bool enable)
        {
            try
            {
                if (_menuItems.ContainsKey(menuItemName))
                {
                    _menuItems[menuItemName].IsEnabled = enable;
                }
            }
            catch
            {

            }
        }
    }
}
