/*
 * Builds the view model behind a searchable Revit combo box whose flat item list puts a disabled
 * family header row before each family's enabled type rows. SetItems fills that list from
 * name/family/UID tuples or from family symbols, and for symbols it also caches a preview image
 * per family. Each non-null selection is moved to the end of a recent-items list capped at seven
 * entries. When the combo box loads, the view model looks up named template parts and attaches
 * weak event handlers to them. Those handlers filter the items as the search text changes, sync
 * picks made in the recent-items list, and show or hide that list's title.
 */
using BrinoNo.Revit.WPFStyles.Base;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BrinoNo.Revit.WPFStyles.EventsHandlers;
using BrinoNo.ElementUtils.ElementTypeUtils;

namespace BrinoNo.CommonControls.UI.ItemsSelection
{
    public class ComboBoxRevitVM : BindableBase
    {
        /// <summary>
        /// Starts with a localized default and is replaced by SetRecentlyUsedItemsTitle, which
        /// assigns the field directly without raising a change notification.
        /// </summary>
        private string _recentlyUsedItemsTitle = Ac.Mui.Localization.GetString("globalCaptionCmbBoxMostRecentlyUsed");
        private const int _capacityRecentlyUsedItems = 7;
        /// <summary>
        /// Header rows have IsEnabled false and no TypeUID from SetItems, so TypeUID is how real
        /// types are told apart from headers.
        /// </summary>
        private List<ComboBoxRevitItemModel> _items = new List<ComboBoxRevitItemModel>();
        private ComboBoxRevitItemModel _selectedItem;
        private ObservableCollection<ComboBoxRevitItemModel> _recentlyUsedItems = new ObservableCollection<ComboBoxRevitItemModel>();
        private ListBox _recentlyUsedList;
        private TextBlock _recentlyUsedListTitle;
        private TextBox _searchTBox;
        private ICommand _comboBoxLoadedCommand;
        private bool _canBeLoaded = false;
        /// <summary>
        /// Keyed by the integer id of the first symbol, by name, in each family; each header row
        /// takes its Image from here.
        /// </summary>
        public Dictionary<int, ImageSource> ImagesDictionary = new Dictionary<int, ImageSource>();
        /// <summary>
        /// Captured when the combo box loads so the search handler can replace its ItemsSource.
        /// </summary>
        private ComboBox _ComboRevitElements;

        public List<ComboBoxRevitItemModel> Items { get => _items; set => SetProperty(ref _items, value, nameof(Items)); }

        ///<summary> ONLY FOR THE LATEST SELECTED ITEMS </summary>
        public ObservableCollection<ComboBoxRevitItemModel> RecentlyUsedItems { get => _recentlyUsedItems; set => SetProperty(ref _recentlyUsedItems, value, nameof(RecentlyUsedItems)); }
        public string RecentlyUsedItemsTitle { get => _recentlyUsedItemsTitle; }
        public ComboBoxRevitItemModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                // A null value is ignored, so clearing the selection through this setter keeps the
                // previous item.
                if (value != null)
                {
                    SetProperty(ref _selectedItem, value);
                    // Re-selecting an item removes it and appends it again, so the count stays the
                    // same. Example: with recents A..G full, selecting H drops A and appends H,
                    // while selecting C only moves C to the end.
                    if (!RecentlyUsedItems.Remove(_selectedItem))
                    {
                        if (RecentlyUsedItems.Count == _capacityRecentlyUsedItems) RecentlyUsedItems.RemoveAt(0);
                    }
                    RecentlyUsedItems.Add(_selectedItem);
                    // Copies the image of the item's family header row onto the selected type so
                    // the closed combo box can show the family preview.
                    if (Items.FirstOrDefault(x => !x.IsEnabled && x.FamilyName == _selectedItem.FamilyName) is ComboBoxRevitItemModel familyItem)
                        _selectedItem.ImageSelected = familyItem.Image;
                }
            }
        }
        public ICommand ComboBoxLoadedCommand { get => _comboBoxLoadedCommand; set => SetProperty(ref _comboBoxLoadedCommand, value, nameof(ComboBoxLoadedCommand)); }

        ///<summary>If the items are not loaded</summary>
        public bool CanBeLoaded
        {
            get => _canBeLoaded;
            internal set => SetProperty(ref _canBeLoaded, value, nameof(CanBeLoaded));
        }

        public ComboBoxRevitVM()
        {
            ComboBoxLoadedCommand = new CmbBoxLoadedCommand(this);
        }
        public ComboBoxRevitVM(string recentlyUsedItemsTitle)
        {
            SetRecentlyUsedItemsTitle(recentlyUsedItemsTitle);
            ComboBoxLoadedCommand = new CmbBoxLoadedCommand(this);
        }
        public ComboBoxRevitVM(List<ComboBoxRevitItemModel> items, string selectedTypeUID)
        {
            Items = items;
            ComboBoxLoadedCommand = new CmbBoxLoadedCommand(this);
            if (!string.IsNullOrEmpty(selectedTypeUID))
                SetSelectedItem(selectedTypeUID);
            // If no UID was given or nothing matched, falls back to the first row with a TypeUID,
            // which skips header rows. That assignment also puts the item into RecentlyUsedItems.
            SelectedItem = SelectedItem ?? items.FirstOrDefault(x => x.TypeUID != null);
        }

        public void SetRecentlyUsedItemsTitle(string myTitle)
        {
            _recentlyUsedItemsTitle = myTitle;
        }

        public bool SetSelectedItem(string selectedTypeUID)
        {
            SelectedItem = Items.FirstOrDefault(x => x.TypeUID == selectedTypeUID);
            // The result reflects whatever selection is held after the lookup.
            return SelectedItem != null;
        }

        /// <summary>
        /// Every space-separated term must match, checked case-insensitively. Header rows pass the
        /// term test, and any header left without an enabled row of its family is dropped
        /// afterwards.
        /// </summary>
        public List<ComboBoxRevitItemModel> FilterItems(string searchText)
        {
            List<ComboBoxRevitItemModel> result = new List<ComboBoxRevitItemModel>();

            // Doubled spaces yield empty terms, and because Contains("") is true they match
            // everything.
            string[] textItems = searchText.ToLower().Split(' ');
            textItems.All(p => { p = p.Replace(" ", ""); return true; });

            foreach (var item in Items)
            {
                bool searchResult = true;
                foreach (var itemText in textItems)
                {
                    //each child isn't family name and has searchText in name OR family name is contain searchText
                    searchResult &= !(item.IsEnabled && !item.Name.ToLower().Contains(itemText)) || (item.FamilyName?.ToLower().Contains(itemText) ?? false);
                }
                // The current selection is always kept so the combo box can still display it while
                // filtering.
                if (searchResult || (SelectedItem != null && item.TypeUID == SelectedItem.TypeUID))
                    result.Add(item);
            }

            //it deletes parent with no children
            for (int i = 0; i < result.Count; i++)
            {
                ComboBoxRevitItemModel item = result[i];
                if (!item.IsEnabled && !result.Any(x => x.FamilyName == item.FamilyName && x.IsEnabled))
                {
                    result.Remove(item);
                    // Steps back because Remove shifts the following items down one index.
                    i--;
                }
            }
            return result;
        }

        /// <summary>
        /// Item1 is the type name, Item2 the family and Item3 the UID. Rows are appended to Items
        /// without clearing it.
        /// </summary>
        public void SetItems(List<Tuple<string, string, string>> data)
        {
            // Sorting by family first puts each family's types next to each other, so one header
            // per family is emitted.
            data = data.OrderBy(x => x.Item2).ThenBy(x => x.Item1).ToList();
            string previousFamilyName = "";
            foreach (var itemData in data)
            {
                string itemName = itemData.Item1;
                string familyName = itemData.Item2;
                // Types with an empty family get no header, and they sort first.
                if (familyName != previousFamilyName && !string.IsNullOrEmpty(familyName))
                {
                    Items.Add(new ComboBoxRevitItemModel { IsEnabled = false, Name = familyName, FamilyName = familyName });
                    previousFamilyName = familyName;
                }
                Items.Add(new ComboBoxRevitItemModel { Name = itemName, FamilyName = familyName, IsEnabled = true, TypeUID = itemData.Item3 });
            }
        }
        public void SetItems(List<FamilySymbol> data, Document doc)
        {
            // Same grouping as the tuple overload, with the family symbols' own names and UniqueId
            // used as TypeUID.
            data = data.OrderBy(x => x.FamilyName).ThenBy(x => x.Name).ToList();
            string previousFamilyName = "";
            foreach (var item in data)
            {
                if (item.FamilyName != previousFamilyName)
                {
                    // The header takes the id of the family's first symbol by name, and that id is
                    // the key for its preview image.
                    Items.Add(new ComboBoxRevitItemModel
                    {
                        IsEnabled = false,
                        Name = item.FamilyName,
                        FamilyName = item.FamilyName,
                        ElementId = item.Id.IntegerValue
                    });
                    if (!ImagesDictionary.ContainsKey(item.Id.IntegerValue))
                        ImagesDictionary.Add(item.Id.IntegerValue, ElementTypeUtils.GetPreviewImage(doc.GetElement(item.Id) as ElementType, new System.Drawing.Size(100, 100)));

                    previousFamilyName = item.FamilyName;
                }
                Items.Add(new ComboBoxRevitItemModel
                {
                    Name = item.Name,
                    FamilyName = item.FamilyName,
                    IsEnabled = true,
                    TypeUID = item.UniqueId
                });
            }
            // Only rows with an ElementId above zero look up an image, and a missing key leaves
            // Image null.
            Items.ForEach(x =>
            {
                if (x.ElementId > 0)
                {
                    ImageSource image = null;
                    ImagesDictionary?.TryGetValue(x.ElementId, out image);
                    x.Image = image;
                }
            });
        }

        /// <summary>
        /// Every template part is found by name, and FindName returns null when a part is missing,
        /// so the handler subscriptions that follow need all of them in the template.
        /// </summary>
        public void ComboRevitElements_Loaded(object sender)
        {
            if (sender is ComboBox ComboRevitElements)
            {
                _ComboRevitElements = ComboRevitElements;
                _searchTBox = ComboRevitElements.Template.FindName("PART_SearchTermTextBox", ComboRevitElements) as TextBox;
                var searchTBoxOnTextChangedHandler = new TextChangedEventHandler(SearchTBox_TextChanged);
                // The weak wrapper is given a callback that unsubscribes the real handler, so the
                // view model does not keep a subscription alive on its own.
                _searchTBox.TextChanged += searchTBoxOnTextChangedHandler.MakeWeakSpecial(
                (h) => _searchTBox.TextChanged -= searchTBoxOnTextChangedHandler);
                var comboRevitElementsOnDropDownOpenedHanler = new EventHandler(ComboRevitElements_DropDownOpened);
                ComboRevitElements.DropDownOpened += comboRevitElementsOnDropDownOpenedHanler.MakeWeakSpecial(
              (h) => ComboRevitElements.DropDownOpened -= comboRevitElementsOnDropDownOpenedHanler);
                _recentlyUsedList = ComboRevitElements.Template.FindName("PART_RecentlyUsedItems", ComboRevitElements) as ListBox;
                // The lambda captures this combo box so a pick from the recent-items list can
                // update it and close its drop-down.
                SelectionChangedEventHandler selectionChangedHandler = (senderTxt, eTxt) => RecentlyUsedList_SelectionChanged(senderTxt, eTxt, ComboRevitElements);
                _recentlyUsedList.SelectionChanged += selectionChangedHandler.MakeWeakSpecial(
                    (h) => _recentlyUsedList.SelectionChanged -= selectionChangedHandler);
                _recentlyUsedListTitle = ComboRevitElements.Template.FindName("PART_RecentlyUsedItemsTitle", ComboRevitElements) as TextBlock;
                ShowHideRecentlyUsedTitle();
                var comboRevitElementsOnSelectionChanged = new SelectionChangedEventHandler(ComboRevitElements_SelectionChanged);
                ComboRevitElements.SelectionChanged += comboRevitElementsOnSelectionChanged.MakeWeakSpecial(
                    (h) => ComboRevitElements.SelectionChanged -= comboRevitElementsOnSelectionChanged);

            }
        }
        private void ComboRevitElements_DropDownOpened(object sender, EventArgs e)
        {
            (sender as ComboBox).Dispatcher.BeginInvoke(new Action(delegate
            {
                if (_searchTBox is TextBox txt && txt is not null)
                {
                    txt.Focus();  //Don't remove, this is needed
                    txt.SelectionStart = txt.Text.Length;  //Don't remove, this is needed
                }
            }));
        }

        public void ComboRevitElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems?.Count > 0)
                SelectedItem = (ComboBoxRevitItemModel)e.AddedItems[0];
            // Refreshes the recent-items view and title after the setter has reordered the recent
            // items.
            _recentlyUsedList.Items.Refresh();
            ShowHideRecentlyUsedTitle();
        }
        private void RecentlyUsedList_SelectionChanged(object sender, SelectionChangedEventArgs e, ComboBox ComboRevitElements)
        {
            // UnselectAll below raises this event again with nothing added, and this return ends
            // that second pass.
            if (e.AddedItems.Count == 0)
                return;
            SelectedItem = e.AddedItems[0] as ComboBoxRevitItemModel;
            // Setting the combo box selection raises its SelectionChanged, which runs the setter
            // again for the same item.
            ComboRevitElements.SelectedItem = SelectedItem;
            // Clearing the selection lets the same recent item be picked again later.
            _recentlyUsedList.UnselectAll();
            ComboRevitElements.IsDropDownOpen = false;
        }
        private void SearchTBox_TextChanged(object sender, TextChangedEventArgs e) 
        {
            if (_ComboRevitElements is not null)
                _ComboRevitElements.ItemsSource = FilterItems((sender as TextBox).Text);
        }

        private void ShowHideRecentlyUsedTitle()
        {
            if (_recentlyUsedListTitle != null)
                _recentlyUsedListTitle.Visibility = RecentlyUsedItems.Count > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }
    }
}
