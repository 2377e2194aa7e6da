/*
 * Moves the selected items of one list box to the end of the other; the two boxes' Items are the
 * only state. The caller fills listBoxAll and reads the result back through SelectedItems.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrinoNo.ElementExtentions;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// Moves list items between an available list and a chosen list.
    /// </summary>
    public class MyListBoxCollector : UserControl
    {
        public ListBox listBoxAll;
        public ListBox listBoxSelected;

        public MyListBoxCollector()
        {
            listBoxAll = new ListBox { Name = "listBoxAll", Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
            listBoxSelected = new ListBox { Name = "listBoxSelected", Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
            var add = new Button { Name = "buttonAdd", Text = ">", Width = 40 };
            var remove = new Button { Name = "buttonRemove", Text = "<", Width = 40 };
            add.Click += (s, e) => MoveItems(listBoxAll, listBoxSelected);
            remove.Click += (s, e) => MoveItems(listBoxSelected, listBoxAll);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Anchor = AnchorStyles.None };
            buttons.Controls.AddRange(new Control[] { add, remove });
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            table.Controls.Add(listBoxAll, 0, 0);
            table.Controls.Add(buttons, 1, 0);
            table.Controls.Add(listBoxSelected, 2, 0);
            Controls.Add(table);
        }

        public DocumentContainer DocH { get; set; }

        /// <summary>
        /// Casts every item on the chosen side, so every item put into either box must be a
        /// MyListBoxItem, or the cast throws InvalidCastException.
        /// </summary>
        public List<MyListBoxItem> SelectedItems => listBoxSelected.Items.Cast<MyListBoxItem>().ToList();

        private static void MoveItems(ListBox from, ListBox to)
        {
            // The selection is copied first because removing an item changes from.SelectedItems
            // while it is being walked. Moved items keep their list order and go after anything
            // already in the target.
            foreach (object item in from.SelectedItems.Cast<object>().ToList())
            {
                from.Items.Remove(item);
                to.Items.Add(item);
            }
        }
    }
}
