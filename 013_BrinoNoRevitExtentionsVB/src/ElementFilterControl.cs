/*
 * Shows a checkable, reorderable list of level names and reports the checked ones, in list order,
 * as SelectedFilter. Each item keeps its untranslated name as its Name key, which every lookup and
 * SelectedFilter use, while its visible Text comes from the Translate call in the constructor.
 * FixCategories pins names at the bottom of the list and records their positions in _fixedIndices.
 * The ItemCheck, SelectedIndexChanged and Move Down handlers consult those positions, so pinned
 * items stay checked, can't be selected and can't be passed from above. Button clicks raise
 * OkClicked or CancelClicked, and every check change raises SelectionChanged.
 */
using BrinoNo.Revit.Extentions.VB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace BrinoNo.Revit.Extentions.VB
{
    partial class ElementFilterControl
    {
        /// <summary>
        /// Each is raised with the control as sender and fresh EventArgs; OkClicked and
        /// CancelClicked each come from two different buttons, so handlers can't tell which one was
        /// clicked.
        /// </summary>
        public event EventHandler OkClicked;
        public event EventHandler CancelClicked;
        public event EventHandler SelectionChanged;
        public ElementFilterControl()
        {
            InitializeComponent();
            foreach (ListViewItem item in filterLevelList.Items)
            {
                // Name keeps the designer text, so Items[name] lookups and SelectedFilter keep
                // working with untranslated names whatever the display text becomes.
                item.Name = item.Text;
                var _with1 = item.Text;
                var _with2 = item;
                _with2.Text = PelreLiaSerialization.zaltezaChoosedCategories.Translate(ref _with1);
            }

            // Runs after the loop, which gives the items the names SetDefaultValues finds them by.
            SetDefaultValues();
        }

        // Please note that the Size property of the UserControl may automatically be increased if
        // more controls are added. Use the MinimumSize property to set the minimum size that
        // is allowed. Also use the AutoSizeMode property to AutoSizeMode.GrowAndShrink; otherwise the
        // MinimumSize property will be ignored.
        private Size MinimumSize
        {
            // This private property hides the base MinimumSize inside the class, and reading it
            // returns the current Size.
            get
            {
                return Size;
            }

            set
            {
                // Size can only grow: with a Size of 174x299, a value of 200x320 is applied, but
                // 100x400 is ignored because 174 is wider than 100.
                if (this.Size.Height <= value.Height && !(this.Size.Width > value.Width))
                    Size = value;
            }
        }

        /// <summary>
        /// Maps to saveFilterButton, which the designer hides, not to the visible OK button, so
        /// this text does not change what the user sees by default.
        /// </summary>
        public string OkButtonText
        {
            get
            {
                return saveFilterButton.Text;
            }

            set
            {
                saveFilterButton.Text = value;
            }
        }

        public string CancelButtonText
        {
            get
            {
                return btCancel.Text;
            }

            set
            {
                btCancel.Text = value;
            }
        }

        /// <summary>
        /// Toggles btCancel, which the designer hides; the always-visible Cancel button is not
        /// affected.
        /// </summary>
        public bool CancelButtonVisible
        {
            get
            {
                return btCancel.Visible;
            }

            set
            {
                btCancel.Visible = value;
            }
        }

        /// <summary>
        /// SetDefaultValues checks the item of each name here as filterLevelSelected says.
        /// </summary>
        private static readonly string[] filterLevelNames = new[] { "Document", "Functionality", "HostFamily", "HostType", "Category", "Level", "Family", "Type", "RoomName", "RoomNumber", "Department", "ZoneName", "SpaceName", "SpaceNumber", "Phase", "Id" };
        /// <summary>
        /// Paired by position with filterLevelNames, so both arrays must keep the same length; only
        /// Category and Level start checked. List items missing from filterLevelNames, such as Mark
        /// or SystemName, keep their designer state, which is unchecked.
        /// </summary>
        private static readonly bool[] filterLevelSelected = new[] { false, false, false, false, true, true, false, false, false, false, false, false, false, false, false, false };
        /// <summary>
        /// Null until FixCategories gets a non-null list; every handler treats null as meaning no
        /// fixed items.
        /// </summary>
        private List<int> _fixedIndices;
        public void FixCategories(IList<string> fixedCategories)
        {
            if (fixedCategories is object)
            {
                _fixedIndices = new List<int>();
                foreach (string categoryName in fixedCategories)
                {
                    // Looked up by Name key; a name that is not in the list gives null and is
                    // skipped.
                    var item = filterLevelList.Items[categoryName];
                    if (item is object)
                    {
                        item.ForeColor = SystemColors.InactiveCaptionText;
                        item.Checked = true;
                        // Each fixed name moves to the end in turn, so with three fixed names the first
                        // ends at Count-3, the second at Count-2 and the last at Count-1.
                        int newIndex = filterLevelList.Items.Count - 1;
                        filterLevelList.Items.Remove(item);
                        // After the Remove the count has dropped by one, so newIndex equals it and
                        // the item is appended at the end.
                        if (newIndex == filterLevelList.Items.Count)
                        {
                            filterLevelList.Items.Add(item);
                        }
                        else
                        {
                            filterLevelList.Items.Insert(newIndex, item);
                        }
                    }
                }

                // Positions are read in a second pass because each move shifts the items before
                // it. With 21 items and fixed names A then B, A sits at 20 after its own move but
                // at 19 once B has been moved.
                foreach (string categoryName in fixedCategories)
                {
                    var item = filterLevelList.Items[categoryName];
                    if (item is object && !_fixedIndices.Contains(item.Index))
                        _fixedIndices.Add(item.Index);
                }
            }
        }

        public void SetSelectedLevels(IEnumerable<string> filter)
        {
            if (filter != null)
            {
                // Fixed rows are forced back to checked by filterLevelList_ItemCheck, so only the
                // other rows are cleared here.
                foreach (ListViewItem item in filterLevelList.Items)
                    item.Checked = false;
                int i;
                var loopTo = filter.Count() - 1;
                // Walking the filter from last to first while inserting at index 0 leaves the
                // names at the top in filter order: for A, B, C the list becomes C, then B C, then
                // A B C.
                for (i = loopTo; i >= 0; i -= 1)
                {
                    filterLevelList.Items.Remove(filterLevelList.Items[filter.ElementAtOrDefault(i)]);
                    var translatedCategory0 = filter.ElementAtOrDefault(i);
                    var translatedCategory = PelreLiaSerialization.zaltezaChoosedCategories.Translate(ref translatedCategory0);
                    // The item is recreated under the same key with the translated text and
                    // checked, replacing the one removed just above.
                    filterLevelList.Items.Insert(0, filter.ElementAtOrDefault(i), translatedCategory, string.Empty).Checked = true;
                }
            }
        }

        public void SetSelectedLevels(List<string> fieldList, List<string> filter)
        {
            if (filter != null)
            {
                foreach (ListViewItem item in filterLevelList.Items)
                    item.Checked = false;
                int i;
                var loopTo = filter.Count - 1;
                for (i = loopTo; i >= 0; i += -1)
                {
                    filterLevelList.Items.Remove(filterLevelList.Items[filter[i]]);
                    // Same steps as the other overload, except that the inserted text is the raw
                    // name instead of a translation.
                    filterLevelList.Items.Insert(0, filter[i], filter[i], string.Empty).Checked = true;
                }
            }
        }

        public void HideLevels(IEnumerable<string> hiddenCategories)
        {
            if (hiddenCategories != null)
            {
                // Removed items are gone for good, so later Items[name] lookups for these names
                // return null.
                foreach (string categoryName in hiddenCategories)
                    filterLevelList.Items.Remove(filterLevelList.Items[categoryName]);
            }
        }

        public List<string> SelectedFilter
        {
            get
            {
                var result = new List<string>();
                // CheckedIndices follow list order, so Move Up and Move Down change the order of
                // the result; the list is empty when nothing is checked.
                foreach (int index in filterLevelList.CheckedIndices)
                    result.Add(filterLevelList.Items[index].Name);
                return result;
            }
        }

        private void SetDefaultValues()
        {
            int i;
            var loopTo = filterLevelSelected.Count() - 1;
            // Every name must exist in the list; the constructor calls this before any HideLevels,
            // while all designer items are still present.
            for (i = 0; i <= loopTo; i += 1)
                filterLevelList.Items[filterLevelNames[i]].Checked = filterLevelSelected[i];
        }

        private void moveUpButton_Click(object sender, EventArgs e)
        {
            // Each selected item not already at index 0 moves one place up and is reselected.
            foreach (ListViewItem item in filterLevelList.SelectedItems)
            {
                if (item.Index > 0)
                {
                    int index = item.Index;
                    var temp = item;
                    filterLevelList.Items.RemoveAt(index);
                    filterLevelList.Items.Insert(index - 1, temp).Selected = true;
                }
            }
        }

        private void moveDownButton_Click(object sender, EventArgs e)
        {
            int i;
            var loopTo = filterLevelList.SelectedItems.Count - 1;
            // Goes from the last selected item back to the first, so a lower selection moves
            // before the one above it. A move is blocked at the bottom and when the next row is
            // fixed: with fixed rows at 19 and 20, the item at 18 stays put.
            for (i = loopTo; i >= 0; i -= 1)
            {
                var item = filterLevelList.SelectedItems[i];
                if (item.Index < filterLevelList.Items.Count - 1 && !(_fixedIndices is object && _fixedIndices.Contains(item.Index + 1)))
                {
                    int index = item.Index;
                    var temp = item;
                    filterLevelList.Items.RemoveAt(index);
                    filterLevelList.Items.Insert(index + 1, temp).Selected = true;
                }
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (CancelClicked != null)
                CancelClicked(this, new EventArgs());
        }

        private void saveFilterButton_Click(object sender, EventArgs e)
        {
            if (OkClicked != null)
                OkClicked(this, new EventArgs());
        }

        private void filterLevelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fixedIndices is object)
            {
                foreach (int fixedIndex in _fixedIndices)
                {
                    // Deselecting fixed rows keeps them out of SelectedItems, so neither move
                    // handler ever picks them up.
                    if (filterLevelList.SelectedIndices.Contains(fixedIndex))
                        filterLevelList.SelectedIndices.Remove(fixedIndex);
                }
            }

            // Both buttons enable on any remaining selection, even at the list edges, where the
            // click handlers skip the move instead.
            btMoveDown.Enabled = filterLevelList.SelectedIndices.Count > 0;
            btMoveUp.Enabled = filterLevelList.SelectedIndices.Count > 0;
        }

        private void filterLevelList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Rebuilds SelectedFilter to decide, so saveFilterButton is disabled whenever no row
            // is checked.
            saveFilterButton.Enabled = SelectedFilter.Count > 0;
            if (SelectionChanged != null)
                SelectionChanged(this, new EventArgs());
        }

        private void filterLevelList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_fixedIndices is object)
            {
                // ItemCheck fires before the change takes effect, so setting NewValue here cancels
                // any attempt to uncheck a fixed row.
                if (_fixedIndices.Contains(e.Index))
                    e.NewValue = CheckState.Checked;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (OkClicked != null)
                OkClicked(this, new EventArgs());
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (CancelClicked != null)
                CancelClicked(this, new EventArgs());
        }
    }
}
