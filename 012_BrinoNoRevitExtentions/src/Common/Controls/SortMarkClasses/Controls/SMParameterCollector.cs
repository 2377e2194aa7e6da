/*
 * Keeps two list boxes in step with two SMParameters collections: every add, remove or move edits
 * the chosen collection in place, and then RefreshLists rebuilds both boxes from it. The left box
 * holds each parameter whose FullGuid is not among the chosen ones. The tolerance box mirrors the
 * chosen parameter under the cursor: ShowToleration writes it after each selection change or
 * rebuild, and ReadToleration writes typed values back into that parameter. The _refreshing flag
 * keeps these two from feeding each other. ParametersChanged is raised after adds, removes and
 * moves, but not after tolerance edits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.UnitUtilities;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
    /// <summary>
    /// Picks an ordered list of parameters: the available ones on the left, the chosen ones
    /// (SelectedParameters, changed in place) on the right. With HaveToleration a number chosen
    /// on the right gets a tolerance, typed in millimetres or feet and kept in feet.
    /// </summary>
    public class SMParameterCollector : UserControl
    {
        public delegate void ParametersChangedEventHandler();

        /// <summary>
        /// Raised after the chosen list gains, loses or reorders parameters; a tolerance typed into
        /// the box changes the parameter without raising it.
        /// </summary>
        public event ParametersChangedEventHandler ParametersChanged;

        public ListBox listBoxAvailable;
        public ListBox listBoxSelected;
        public Label labelToleration;
        public TextBox textBoxToleration;
        private readonly Button _buttonAdd;
        private readonly Button _buttonRemove;
        private readonly Button _buttonUp;
        private readonly Button _buttonDown;
        private SMParameters _allParameters = new SMParameters();
        private SMParameters _selectedParameters = new SMParameters();
        private bool _haveToleration;
        /// <summary>
        /// True while code, not the user, is filling the lists or the tolerance box, so
        /// ReadToleration ignores the TextChanged event this causes.
        /// </summary>
        private bool _refreshing;

        public SMParameterCollector()
        {
            listBoxAvailable = new ListBox { Name = "listBoxAvailable", Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false, FormattingEnabled = true };
            // The chosen side allows a single selection because moving and the tolerance box each
            // work on one parameter; the available side allows several parameters to be added at
            // once.
            listBoxSelected = new ListBox { Name = "listBoxSelected", Dock = DockStyle.Fill, SelectionMode = SelectionMode.One, IntegralHeight = false, FormattingEnabled = true };
            listBoxAvailable.Format += ListBox_Format;
            listBoxSelected.Format += ListBox_Format;
            _buttonAdd = NewButton("buttonAdd", ">");
            _buttonRemove = NewButton("buttonRemove", "<");
            _buttonUp = NewButton("buttonUp", Localization.GetString("buttonUp", "Up"));
            _buttonDown = NewButton("buttonDown", Localization.GetString("buttonDown", "Down"));
            labelToleration = new Label { Name = "labelToleration", AutoSize = true, Text = Localization.GetString("labelToleration", "Toleration") + ":", Visible = false, Anchor = AnchorStyles.Left };
            textBoxToleration = new TextBox { Name = "textBoxToleration", Width = 80, Visible = false, Enabled = false };
            _buttonAdd.Click += (s, e) => AddSelected();
            _buttonRemove.Click += (s, e) => RemoveSelected();
            _buttonUp.Click += (s, e) => Move(-1);
            _buttonDown.Click += (s, e) => Move(1);
            listBoxAvailable.DoubleClick += (s, e) => AddSelected();
            listBoxSelected.DoubleClick += (s, e) => RemoveSelected();
            // Each selection change, including those caused by clearing or refilling the list,
            // rewrites the tolerance box for the newly selected parameter.
            listBoxSelected.SelectedIndexChanged += (s, e) => ShowToleration();
            textBoxToleration.TextChanged += (s, e) => ReadToleration();

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Anchor = AnchorStyles.None };
            buttons.Controls.AddRange(new Control[] { _buttonAdd, _buttonRemove, _buttonUp, _buttonDown });
            var toleration = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            toleration.Controls.AddRange(new Control[] { labelToleration, textBoxToleration });
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(listBoxAvailable, 0, 0);
            table.Controls.Add(buttons, 1, 0);
            table.Controls.Add(listBoxSelected, 2, 0);
            table.Controls.Add(toleration, 2, 1);
            Controls.Add(table);
            Name = "SMParameterCollector";
        }

        public DocumentContainer DocH { get; set; }

        /// <summary>
        /// Orders only the available list, by caption; the chosen list keeps the user's order. It
        /// takes effect at the next rebuild.
        /// </summary>
        public bool Sorted { get; set; }

        /// <summary>
        /// When false, the box shows and takes feet, the unit the tolerance is kept in, with no
        /// conversion or rounding.
        /// </summary>
        public bool TolerationInMillimeters { get; set; } = true;

        public bool HaveToleration
        {
            get => _haveToleration;
            // Only shows or hides the label and box; ShowToleration sets their text and enabled
            // state on the next selection change or rebuild.
            set
            {
                _haveToleration = value;
                labelToleration.Visible = value;
                textBoxToleration.Visible = value;
            }
        }

        public SMParameters AllParameters
        {
            get => _allParameters;
            set
            {
                // A null value becomes an empty collection, so the rest of the class never checks
                // for null. The lists are rebuilt at once and ParametersChanged is not raised.
                _allParameters = value ?? new SMParameters();
                RefreshLists();
            }
        }

        public SMParameters SelectedParameters
        {
            get => _selectedParameters;
            set
            {
                _selectedParameters = value ?? new SMParameters();
                RefreshLists();
            }
        }

        public static string Caption(SMParameter parameter)
        {
            if (parameter == null)
                return string.Empty;
            // Type parameters get the localized type word in brackets, so an instance parameter
            // and a type parameter with the same display name can be told apart; null gives an
            // empty caption.
            return parameter.IsTypeSource ? parameter.DisplayName + " [" + Localization.GetString("globalCaptionType", "Type") + "]" : parameter.DisplayName;
        }

        private void ListBox_Format(object sender, ListControlConvertEventArgs e)
        {
            // Both boxes hold SMParameter objects and show them through this formatter instead of
            // ToString.
            e.Value = Caption(e.ListItem as SMParameter);
        }

        private void RefreshLists()
        {
            _refreshing = true;
            // Matches by FullGuid, not by reference, so a chosen parameter that is a different
            // object from its entry in AllParameters is still left out of the available side.
            IEnumerable<SMParameter> available = _allParameters.Where(p => !_selectedParameters.Any(s => s.FullGuid == p.FullGuid));
            if (Sorted)
                available = available.OrderBy(Caption, StringComparer.CurrentCultureIgnoreCase);
            listBoxAvailable.BeginUpdate();
            listBoxAvailable.Items.Clear();
            listBoxAvailable.Items.AddRange(available.Cast<object>().ToArray());
            listBoxAvailable.EndUpdate();
            listBoxSelected.BeginUpdate();
            listBoxSelected.Items.Clear();
            listBoxSelected.Items.AddRange(_selectedParameters.Cast<object>().ToArray());
            listBoxSelected.EndUpdate();
            _refreshing = false;
            ShowToleration();
        }

        private void AddSelected()
        {
            // The items are copied into a list before the rebuild, because clearing the box
            // empties SelectedItems.
            List<SMParameter> chosen = listBoxAvailable.SelectedItems.Cast<SMParameter>().ToList();
            if (chosen.Count == 0)
                return;
            _selectedParameters.AddRangeIfNotContains(chosen);
            RefreshLists();
            // Reselects the last added parameter so its tolerance shows at once and Up and Down
            // act on it.
            listBoxSelected.SelectedItem = chosen.Last();
            ParametersChanged?.Invoke();
        }

        private void RemoveSelected()
        {
            if (!(listBoxSelected.SelectedItem is SMParameter chosen))
                return;
            _selectedParameters.Remove(chosen);
            RefreshLists();
            ParametersChanged?.Invoke();
        }

        private void Move(int step)
        {
            int index = listBoxSelected.SelectedIndex;
            int target = index + step;
            // Example: with three chosen parameters, Down on index 2 gives target 3, which equals
            // Count, so nothing moves; Up on index 1 gives target 0 and swaps the first two.
            if (index < 0 || target < 0 || target >= _selectedParameters.Count)
                return;
            SMParameter moved = _selectedParameters[index];
            _selectedParameters.RemoveAt(index);
            _selectedParameters.Insert(target, moved);
            RefreshLists();
            // Keeps the moved parameter selected so repeated clicks keep moving it.
            listBoxSelected.SelectedIndex = target;
            ParametersChanged?.Invoke();
        }

        private void ShowToleration()
        {
            if (!_haveToleration)
                return;
            var parameter = listBoxSelected.SelectedItem as SMParameter;
            // Only parameters stored as doubles take a tolerance; for any other parameter, or no
            // selection, the box is disabled and emptied.
            bool number = parameter != null && parameter.StorageType == SMParameter.ParameterStorageType.Double;
            _refreshing = true;
            textBoxToleration.Enabled = number;
            textBoxToleration.Text = number ? FromFeet(parameter.Toleration).ToString(CultureInfo.CurrentCulture) : string.Empty;
            _refreshing = false;
        }

        private void ReadToleration()
        {
            if (_refreshing || !(listBoxSelected.SelectedItem is SMParameter parameter))
                return;
            // Text that does not parse in the current culture, or a negative number, is ignored,
            // and the parameter keeps its last tolerance. Example: 10 typed in millimetre mode is
            // stored as MillimetersToFeet(10), about 0.0328 feet.
            if (double.TryParse(textBoxToleration.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value) && value >= 0)
                parameter.Toleration = TolerationInMillimeters ? MyUnit.MillimetersToFeet(value) : value;
        }

        private double FromFeet(double value)
        {
            // Rounding to six decimals lets a value stored from millimetres read back as typed,
            // for example 10 rather than a long fraction left by the conversion.
            return TolerationInMillimeters ? Math.Round(MyUnit.ConvertFromInternalUnitsToMillimeters(value), 6) : value;
        }

        private static Button NewButton(string name, string text)
        {
            return new Button { Name = name, Text = text, Width = 60 };
        }
    }
}
