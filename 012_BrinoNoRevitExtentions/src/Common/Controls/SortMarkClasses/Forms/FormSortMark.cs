/*
 * Drives a dialog that edits one sort-and-mark configuration for a Revit category: grouping,
 * numbering, subnumbering, sorting, marks, the sort-mark value and three chained element filter
 * rows. The form keeps a live SMConfig in the config field. Most checkboxes and the descending
 * radio write into it as they change. The filter rows and three option checkboxes are copied in by
 * CollectConfig only when OK or Select by Filtering is pressed. Switching, saving, deleting and
 * renaming configurations happen elsewhere: the embedded configuration control's buttons raise
 * public events for an owner, which feeds data back through LoadConfigurations, LoadConfiguration
 * and SetConfiguration. The isLoaded flag stops filter combos from writing into config while they
 * are filled or restored, so the order is constructor, then Load (build filter lists, fill
 * controls, restore saved filter rows), then edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Ac.Mui;
using BrinoNo.ElementExtentions;
using BrinoNo.Repository.Common;
using BrinoNo.CommonControls.UI.View;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.Filtering.Model;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers;
using BooleanComparers = BrinoNo.Common.Filtering.Implementations.CriteriaComparers.BooleanComparers;
using BrinoNo.Common.Filtering.Implementations.FiltersBy;
using BrinoNo.Common.ValueChecking.Interfaces;
using BrinoNo.Common.ValueChecking.Implementations;
using BrinoNo.Common.ValueConverter.Interfaces;
using BrinoNo.Common.ValueConverter.Implementations;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Common.ValueProviders.Implementations.Parameters;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues.Double;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues.Integer;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues.String;
using BrinoNo.Utilities;
using BrinoNo.Utilities.Comparers;
using AppDomainUtils = BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.Extentions.Common.Enums;
using BrinoNo.Revit.Extentions.Common.FormSettings;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using static BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config.SMParameter;
using BrinoNo.Revit.UnitUtilities;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;

public partial class FormSortMark
{
	/// <summary>
	/// Stores the document and category, gives DocH to the child controls that InitializeComponent
	/// has just created, and applies the initial configuration through Initalize. isLoaded is still
	/// false here, so Initalize's SetFilteringByConfig does nothing; saved filters are restored
	/// later by the Load handler once the filter lists exist.
	/// </summary>
	public FormSortMark(DocumentContainer docH, SMParameters smParameters, ref SMConfig config, bool globalMode, int elementCount, Category category)
	{
		DocH = docH;
		InitializeComponent();
		MyListBoxCollector1.DocH = docH;
		SmParameterCollectorGroupBy.DocH = docH;
		SmParameterCollectorNumberBy.DocH = docH;
		SmParameterCollectorSubNumberBy.DocH = docH;
		SmParameterCollectorSortBy.DocH = docH;
		smConfigurationControl1.comboBoxConfigurations.Width += 24;
		_category = category;
		Initalize(smParameters, config, globalMode, elementCount);
		smConfigurationControl1.comboBoxConfigurations.SelectedValueChanged += comboBoxConfigurations_SelectedValueChanged;
		smConfigurationControl1.buttonDelete.Click += buttonDelete_Click;
		smConfigurationControl1.buttonSave.Click += buttonSave_Click;
		smConfigurationControl1.buttonSaveAs.Click += buttonSaveAs_Click;
		smConfigurationControl1.buttonRename.Click += buttonRename_Click;
		// The third filter row is the last, so it has no join to a following row; only rows 1 and
		// 2 get a boolean-operation handler and, in FillAvailableFilters, a data source.
		this.simpleFilteringView3.comboBoxBooleanOperation.Visible = false;
		// Tags 0, 1 and 2 must match the order the views are added to _filterViews below, because
		// every filter handler reads its view's Tag and uses it as the index into both
		// _filterViews and config.ElementsFilter.
		this.simpleFilteringView1.Tag = 0;
		this.simpleFilteringView2.Tag = 1;
		this.simpleFilteringView3.Tag = 2;

		// Each row has its own handlers, but they all delegate to one shared method per event,
		// passing the row index taken from the Tag.
		this.simpleFilteringView1.comboBoxSearchBy.SelectedIndexChanged += comboBoxSearchBy_SelectedIndexChanged1;
		this.simpleFilteringView2.comboBoxSearchBy.SelectedIndexChanged += comboBoxSearchBy_SelectedIndexChanged2;
		this.simpleFilteringView3.comboBoxSearchBy.SelectedIndexChanged += comboBoxSearchBy_SelectedIndexChanged3;

		this.simpleFilteringView1.comboBoxFilterCriterias.SelectedIndexChanged += comboBoxSearchCriteria_SelectedIndexChanged1;
		this.simpleFilteringView2.comboBoxFilterCriterias.SelectedIndexChanged += comboBoxSearchCriteria_SelectedIndexChanged2;
		this.simpleFilteringView3.comboBoxFilterCriterias.SelectedIndexChanged += comboBoxSearchCriteria_SelectedIndexChanged3;

		this.simpleFilteringView1.textBoxSearch.TextChanged += TextBoxSearch1_TextChanged;
		this.simpleFilteringView2.textBoxSearch.TextChanged += TextBoxSearch2_TextChanged;
		this.simpleFilteringView3.textBoxSearch.TextChanged += TextBoxSearch3_TextChanged;
		this.simpleFilteringView1.comboBoxBooleanOperation.SelectedIndexChanged += comboBoxBooleanOperation_SelectedIndexChanged1;
		this.simpleFilteringView2.comboBoxBooleanOperation.SelectedIndexChanged += comboBoxBooleanOperation_SelectedIndexChanged2;
		this.groupBoxConfigurations.Text = Localization.GetString("FormSDConfig_GroupConfiguration");

		// The handlers only index into this list once the combos are populated in Load, which runs
		// after the constructor.
		_filterViews.Add(simpleFilteringView1);
		_filterViews.Add(simpleFilteringView2);
		_filterViews.Add(simpleFilteringView3);
	}

	public DocumentContainer DocH { get; set; }
	/// <summary>
	/// Shared predefined parameters; LoadConfiguration installs this same instance into each loaded
	/// configuration and overwrites only its ParameterSortMark with the configuration's own.
	/// </summary>
	public SMPredefinedParameters PredefinedParameters = new();
	/// <summary>
	/// Passed to SMConfig.SetSortByLines for every configuration loaded through LoadConfiguration.
	/// </summary>
	public bool setSortByLines = false;
	/// <summary>
	/// Forced onto each configuration in LoadConfiguration; the configuration given to the
	/// constructor keeps its own NumberingType.
	/// </summary>
	public SMNumberingType NumberingType { get; set; } = SMNumberingType.Standard;
	/// <summary>
	/// Chooses in Load between placing the form at the mouse and restoring the saved form settings.
	/// </summary>
	public bool SetFormLocationByMouse = false;
	/// <summary>
	/// False while filter combos are being filled or restored. The criteria and boolean-operation
	/// handlers only write into config when it is true, and SetFilteringByConfig does nothing while
	/// it is false.
	/// </summary>
	public bool isLoaded = false;

	/// <summary>
	/// Filter-by choices built from the parameter set in Load; the list is empty until then, so
	/// lookups before Load find nothing.
	/// </summary>
	private List<IFilterBy<Element, Parameter, object>> AvailableFilters { get; set; } = [];

	/// <summary>
	/// These events are only raised by this form; the subscribers do the actual switching, saving,
	/// deleting and renaming.
	/// </summary>
	public event EventHandler ConfigurationChanged;

	public event EventHandler NewConfiguration;

	public event EventHandler SaveConfiguration;

	public event EventHandler DeleteConfiguration;

	public event EventHandler RenameConfiguration;

	public event EventHandler SetDefaultConfiguration;

	/// <summary>
	/// Called by the Back button with the chosen parameter name; it stays null unless the owner
	/// assigns it, so it must be set before Back is used.
	/// </summary>
	public Action<string> ReloadConfigurations { get; set; } = null;

	/// <summary>
	/// The combo is bound to a DataTable, so its items are DataRowView rows and the configuration
	/// sits in the Element column; any other item, or an exception, yields null.
	/// </summary>
	public DeserializedObjectFromFile<SMConfig> SelectedConfiguration
	{
		get
		{
			try
			{
				var selectedItem = this.smConfigurationControl1.comboBoxConfigurations.SelectedItem as DataRowView;
				if (selectedItem is not null)
				{
					return selectedItem.Row["Element"] as DeserializedObjectFromFile<SMConfig>;
				}
			}
			catch
			{
			}

			return null;
		}
		set => this.smConfigurationControl1.comboBoxConfigurations.SelectedItem = value;
	}

	/// <summary>
	/// Rebinds the configurations combo to a table built from the list, showing the Name column and
	/// using the Element column as value; if building the table fails, the combo gets a null data
	/// source.
	/// </summary>
	public void LoadConfigurations(IEnumerable<DeserializedObjectFromFile<SMConfig>> configurations)
	{
		var bindingSource = new BindingSource();
		bindingSource.DataSource = configurations;
		try
		{
			var table = PrepareDataTableScheduleFileds(configurations);
			this.smConfigurationControl1.comboBoxConfigurations.DataSource = table;
			this.smConfigurationControl1.comboBoxConfigurations.DisplayMember = "Name";
			this.smConfigurationControl1.comboBoxConfigurations.ValueMember = "Element";
		}
		catch
		{
		}
	}

	/// <summary>
	/// Makes a stored configuration the current one. It first adapts the item to this form:
	/// document data, the form's NumberingType and sort-by-lines setting, removal of parameters not
	/// in _smParameters, and the shared PredefinedParameters. It then reruns Initalize and OnLoad
	/// so tabs, filters and controls reflect the item. A null configuration is ignored, and
	/// failures during adaptation are swallowed so the reload still happens.
	/// </summary>
	public void LoadConfiguration(DeserializedObjectFromFile<SMConfig> configuration)
	{
		try
			{
			if (configuration is not null)
			{
				try
				{
					configuration.Item.SetData(DocH);
					configuration.Item.NumberingType = NumberingType;
					configuration.Item.SetSortByLines(setSortByLines);
					configuration.Item.FixAndRemoveNonAvailableParams(_smParameters);
					// The item's sort-mark parameter is saved before PredefinedParameters is
					// replaced by the form's shared instance, then written back, so the
					// configuration keeps its own target parameter while sharing the rest.
					var roScheduleParameter = configuration.Item.PredefinedParameters.ParameterSortMark;
					configuration.Item.PredefinedParameters = PredefinedParameters;
					configuration.Item.PredefinedParameters.ParameterSortMark = roScheduleParameter;
				}
				catch
				{
				}

				// Initalize rebinds the config field to this item; because isLoaded is already
				// true after Load, its SetFilteringByConfig call restores this configuration's
				// filter rows.
				Initalize(_smParameters, configuration.Item, globalMode, elementCount);
				OnLoad();

				try
				{
					// Configurations whose GUID is "-1" get Delete, Rename and Save disabled; Save
					// As is left enabled.
					EnableDisableConfigurationButtons(configuration.Item.ConfigurationGUID != "-1");
				}
				catch
				{
				}
			}
		}
		catch
		{
		}
	}

	private void EnableDisableConfigurationButtons(bool enable)
	{
		this.smConfigurationControl1.buttonDelete.Enabled = enable;
		this.smConfigurationControl1.buttonRename.Enabled = enable;
		this.smConfigurationControl1.buttonSave.Enabled = enable;
	}

	/// <summary>
	/// Builds the two-column table the configurations combo binds to. Setting DefaultView.Sort
	/// orders the entries by name, because a bound DataTable is displayed through its DefaultView.
	/// If any step throws, the method returns null.
	/// </summary>
	private static DataTable PrepareDataTableScheduleFileds(IEnumerable<DeserializedObjectFromFile<SMConfig>> configurations)
	{
		try
		{
			var dt = new DataTable();
			dt.Columns.Add("Name", typeof(string));
			dt.Columns.Add("Element", typeof(DeserializedObjectFromFile<SMConfig>));
			foreach (var item in configurations)
			{
				dt.Rows.Add([item.Item.ConfigurationName, item]);
			}

			dt.DefaultView.Sort = "Name";
			return dt;
		}
		catch
		{
		}

		return null;
	}

	/// <summary>
	/// Forwards the combo's change to ConfigurationChanged with the combo as sender; the four
	/// button handlers below follow the same pattern for their events.
	/// </summary>
	private void comboBoxConfigurations_SelectedValueChanged(object sender, EventArgs e)
	{
		if (ConfigurationChanged is not null)
			ConfigurationChanged(sender, e);
	}

	private void buttonDelete_Click(object sender, EventArgs e)
	{
		if (DeleteConfiguration is not null)
			DeleteConfiguration(sender, e);
	}

	private void buttonSave_Click(object sender, EventArgs e)
	{
		if (SaveConfiguration is not null)
			SaveConfiguration(sender, e);
	}

	private void buttonSaveAs_Click(object sender, EventArgs e)
	{
		if (NewConfiguration is not null)
			NewConfiguration(sender, e);
	}

	private void buttonRename_Click(object sender, EventArgs e)
	{
		if (RenameConfiguration is not null)
			RenameConfiguration(sender, e);
	}

	/// <summary>
	/// Selects the combo row whose configuration has the same ConfigurationGUID as item. Every row
	/// is compared and a row that throws is skipped, so with duplicate GUIDs the last matching row
	/// ends up selected.
	/// </summary>
	public void SetConfiguration(DeserializedObjectFromFile<SMConfig> item)
	{
		try
		{
			if (item is not null)
			{
				foreach (DataRowView rowView in this.smConfigurationControl1.comboBoxConfigurations.Items)
				{
					try
					{
						var el = rowView.Row["Element"] as DeserializedObjectFromFile<SMConfig>;
						if (el.Item.ConfigurationGUID == item.Item.ConfigurationGUID)
						{
							this.smConfigurationControl1.comboBoxConfigurations.SelectedItem = rowView;
						}
					}
					catch
					{
					}
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// The configuration being edited; replaced on every Initalize call and written to directly by
	/// the checkbox, radio and filter handlers.
	/// </summary>
	public SMConfig config = null;

	private SMParameters _smParameters = null;

	/// <summary>
	/// Used for the elements label: all elements when globalMode is true, otherwise the
	/// elementCount number.
	/// </summary>
	private bool globalMode = true;

	private int elementCount = 0;

	#region Filters

	/// <summary>
	/// The three filter rows in Tag order; entry i corresponds to config.ElementsFilter[i].
	/// </summary>
	private List<FilteringViewWithNextBooleanOperationSelection> _filterViews = new List<FilteringViewWithNextBooleanOperationSelection>();

	/// <summary>
	/// The row is resolved from the Tag of the text box's grandparent view, not from a fixed index.
	/// </summary>
	private void TextBoxSearch1_TextChanged(object sender, EventArgs e)
	{
		int index = (int)((sender as TextBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.TextBoxSearch_TextChanged(this._filterViews[index], index);
	}
	private void TextBoxSearch2_TextChanged(object sender, EventArgs e)
	{
		int index = (int)((sender as TextBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.TextBoxSearch_TextChanged(this._filterViews[index], index);
	}
	private void TextBoxSearch3_TextChanged(object sender, EventArgs e)
	{
		int index = (int)((sender as TextBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.TextBoxSearch_TextChanged(this._filterViews[index], index);
	}
	/// <summary>
	/// Validates the typed criteria with the checker of the row's selected filter-by. The warning
	/// label shows only when the text is non-blank and the checker rejects it; blank text clears
	/// the message. For example, if row 2 holds text its checker rejects, its label becomes visible
	/// and SetOKButtonEnabled disables OK until the text is fixed or cleared.
	/// </summary>
	private void TextBoxSearch_TextChanged(FilteringViewWithNextBooleanOperationSelection filterView, int index)
	{
		try
		{
			var selectedItem = filterView.comboBoxSearchBy.SelectedItem as IFilterBy<Element, Parameter, Object>;
			if (selectedItem is not null)
			{

				filterView.labelCriteriaCheckMessage.Visible = !string.IsNullOrWhiteSpace(filterView.textBoxSearch.Text) && !selectedItem.CriteriaValueChecker.CheckValue(filterView.textBoxSearch.Text);
				filterView.labelCriteriaCheckMessage.Text = string.IsNullOrWhiteSpace(filterView.textBoxSearch.Text) ? "" : selectedItem.CriteriaValueChecker.CheckMessage;
			}
		}
		catch
		{
		}

		this.SetOKButtonEnabled();
	}

	/// <summary>
	/// OK is enabled only when none of the three rows shows a validation warning.
	/// </summary>
	private void SetOKButtonEnabled()
	{
		this.ButtonOK.Enabled = !this.simpleFilteringView1.labelCriteriaCheckMessage.Visible && !this.simpleFilteringView2.labelCriteriaCheckMessage.Visible && !this.simpleFilteringView3.labelCriteriaCheckMessage.Visible;
	}

	public void comboBoxSearchBy_SelectedIndexChanged1(object sender, EventArgs e)
	{
		int index = (int)((sender as ComboBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.comboBoxSearchBy_SelectedIndexChanged(this._filterViews[index], index);
	}
	public void comboBoxSearchBy_SelectedIndexChanged2(object sender, EventArgs e)
	{
		int index = (int)((sender as ComboBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.comboBoxSearchBy_SelectedIndexChanged(this._filterViews[index], index);
	}
	public void comboBoxSearchBy_SelectedIndexChanged3(object sender, EventArgs e)
	{
		int index = (int)((sender as ComboBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.comboBoxSearchBy_SelectedIndexChanged(this._filterViews[index], index);
	}
	/// <summary>
	/// Called when a row's filter-by changes: clears the search text and warning, then binds a copy
	/// of the selected filter's criteria. It selects the saved criteria when config.ElementsFilter
	/// holds an entry for this row with a matching GUID, and otherwise the first criteria. It is
	/// not gated by isLoaded, so it also runs while filters are restored; SetFilteringByConfig
	/// therefore sets criteria and text only after selecting the filter-by. Exceptions are
	/// swallowed and can leave the row partly reset.
	/// </summary>
	public void comboBoxSearchBy_SelectedIndexChanged(FilteringViewWithNextBooleanOperationSelection filterView, int index)
	{
		try
		{
			filterView.textBoxSearch.Text = "";
			filterView.labelCriteriaCheckMessage.Text = "";
			filterView.labelCriteriaCheckMessage.Visible = false;
			// Clearing DataSource first detaches the previous filter's criteria before the new
			// list is bound.
			filterView.comboBoxFilterCriterias.DataSource = null;
			filterView.comboBoxFilterCriterias.DisplayMember = "Name";
			var selectedItem = filterView.comboBoxSearchBy.SelectedItem as IFilterBy<Element, Parameter, Object>;

			if (selectedItem is not null)
			{
				filterView.comboBoxFilterCriterias.DataSource = selectedItem.Criterias.Select(x => x).ToList();
				if (config.ElementsFilter?.Any() == true)
				{
					if (config.ElementsFilter.Count >= index)
					{
						var lineFilterCriteria = (selectedItem?.Criterias.Find(x => x.Guid == config.ElementsFilter?[index]?.FilterCriteriaGuid));
						if (lineFilterCriteria is not null)
						{
							filterView.comboBoxFilterCriterias.SelectedItem = lineFilterCriteria;
						}
						else
						{
							filterView.comboBoxFilterCriterias.SelectedIndex = 0;
						}
					}
					else
					{
						filterView.comboBoxFilterCriterias.SelectedIndex = 0;
					}
				}
				else
				{
					filterView.comboBoxFilterCriterias.SelectedIndex = 0;
				}
			}
		}
		catch
		{
		}
	}

	public void comboBoxSearchCriteria_SelectedIndexChanged1(object sender, EventArgs e)
	{
		int index = (int)((sender as ComboBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.comboBoxSearchCriteria_SelectedIndexChanged(this._filterViews[index], index);
	}
	public void comboBoxSearchCriteria_SelectedIndexChanged2(object sender, EventArgs e)
	{
		int index = (int)((sender as ComboBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.comboBoxSearchCriteria_SelectedIndexChanged(this._filterViews[index], index);
	}
	public void comboBoxSearchCriteria_SelectedIndexChanged3(object sender, EventArgs e)
	{
		int index = (int)((sender as ComboBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.comboBoxSearchCriteria_SelectedIndexChanged(this._filterViews[index], index);
	}

	/// <summary>
	/// Once loaded, copies the row's filter-by and criteria choice into
	/// config.ElementsFilter[index], so that list must already have an entry for every row. For the
	/// not-null, null, yes and no comparers the search box is emptied and disabled; any other
	/// criteria re-enables it.
	/// </summary>
	public void comboBoxSearchCriteria_SelectedIndexChanged(FilteringViewWithNextBooleanOperationSelection filterView, int index)
	{
		if (this.isLoaded)
		{
			if (filterView?.comboBoxFilterCriterias?.SelectedItem is not null && filterView?.comboBoxFilterCriterias?.SelectedItem is not null)
			{
				var selectedItem = filterView.comboBoxSearchBy.SelectedItem as IFilterBy<Element, Parameter, Object>;
				var selectedCriteria = filterView.comboBoxFilterCriterias.SelectedItem as ICriteriaComparer<Element, Parameter, Object>;

				filterView.textBoxSearch.Enabled = true;
				if (selectedCriteria.Guid == ParameterNotNullCriteriaComparer<Element, Parameter>.ValueNotNullCriteriaComparerGUID
					|| selectedCriteria.Guid == ParameterNullCriteriaComparer<Element, Parameter>.ValueNullCriteriaComparerGUID
					|| selectedCriteria.Guid == BooleanComparers.BooleanYes<Element, Parameter>.BooleanYesGuid
					|| selectedCriteria.Guid == BooleanComparers.BooleanNo<Element, Parameter>.BooleanNoGuid)
				{
					filterView.textBoxSearch.Text = "";
					filterView.textBoxSearch.Enabled = false;
				}

				// FilterByGuid and FilterCriteriaGuid are the values SetFilteringByConfig later
				// uses to restore this row.
				config.ElementsFilter[index].FilterByGuid = selectedItem.Guid;
				config.ElementsFilter[index].ValueProvider = selectedItem.ValueProvider;
				config.ElementsFilter[index].CriteriaValueConverterToApi = selectedItem.CriteriaValueConverterToApi;
				config.ElementsFilter[index].CriteriaValueConverterFromApi = selectedItem.CriteriaValueConverterFromApi;
				config.ElementsFilter[index].CriteriaComparer = selectedCriteria;
				config.ElementsFilter[index].FilterCriteriaGuid = selectedCriteria.Guid;
			}
		}
	}

	public void comboBoxBooleanOperation_SelectedIndexChanged1(object sender, EventArgs e)
	{
		int index = (int)((sender as ComboBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.comboBoxBooleanOperation_SelectedIndexChanged(this._filterViews[index], index);
	}
	public void comboBoxBooleanOperation_SelectedIndexChanged2(object sender, EventArgs e)
	{
		int index = (int)((sender as ComboBox).Parent.Parent as FilteringViewWithNextBooleanOperationSelection).Tag;
		this.comboBoxBooleanOperation_SelectedIndexChanged(this._filterViews[index], index);
	}

	/// <summary>
	/// Stores the join operation between this row and the next; the selected value is cast directly
	/// to FilterBooleanOperation, matching the enum data source set in FillAvailableFilters.
	/// </summary>
	public void comboBoxBooleanOperation_SelectedIndexChanged(FilteringViewWithNextBooleanOperationSelection filterView, int index)
	{
		if (this.isLoaded)
		{
			if (filterView?.comboBoxFilterCriterias?.SelectedItem is not null && filterView?.comboBoxFilterCriterias?.SelectedItem is not null)
			{
				config.ElementsFilter[index].NextFilterJoinOperation = (FilterBooleanOperation)filterView.comboBoxBooleanOperation.SelectedValue;
			}
		}
	}

	#endregion

	/// <summary>
	/// Stores the parameters, configuration and mode, then hides tabs that do not apply. Marks
	/// stays only for structural marking or structural subnumbering-and-marking, SubNumbering only
	/// for the latter, and WallMarks only for wall subnumbering-and-marking. Pages are only
	/// removed, never re-added, so a later call with another NumberingType cannot bring back a page
	/// removed earlier.
	/// </summary>
	private void Initalize(SMParameters @params, SMConfig config, bool globalMode, int elementCount)
	{
		_smParameters = @params;
		this.config = config;
		this.globalMode = globalMode;
		this.elementCount = elementCount;

		if (config.NumberingType != SMNumberingType.StructuralSubnumberingAndMarking)
		{
			if (config.NumberingType != SMNumberingType.StructuralMarking)
			{
				TabControl1.TabPages.Remove(TabPageMarks);
			}

			TabControl1.TabPages.Remove(TabPageSubNumbering);
		}

		if (config.NumberingType != SMNumberingType.WallSubnumberingAndMarking)
		{
			TabControl1.TabPages.Remove(TabPageWallMarks);
		}

		// When this changes the radio, its handler writes the value back into
		// config.DescendingSort.
		radioButtonDescending.Checked = config.DescendingSort;

		// Does nothing during construction because isLoaded is false then; after Load it restores
		// the filter rows of the new configuration.
		SetFilteringByConfig();
	}

	/// <summary>
	/// Builds the filter-by list once and binds a separate copy to each row's combo. Combos bound
	/// to the same list instance share one position in the form's binding context and would change
	/// selection together. DisplayMember is set before the data source, and only rows 1 and 2
	/// receive the boolean-operation choices.
	/// </summary>
	private void FillAvailableFilters()
	{
		AvailableFilters = FillAvailableFiltersCollection(_smParameters, this.DocH.Doc);
		this.simpleFilteringView1.comboBoxSearchBy.DisplayMember = "Name";
		this.simpleFilteringView1.comboBoxSearchBy.DataSource = this.AvailableFilters.Select(x => x).ToList();

		this.simpleFilteringView2.comboBoxSearchBy.DisplayMember = "Name";
		this.simpleFilteringView2.comboBoxSearchBy.DataSource = this.AvailableFilters.Select(x => x).ToList();

		this.simpleFilteringView3.comboBoxSearchBy.DisplayMember = "Name";
		this.simpleFilteringView3.comboBoxSearchBy.DataSource = this.AvailableFilters.Select(x => x).ToList();

		simpleFilteringView1.comboBoxBooleanOperation.SetDataSourceForCombobox(typeof(FilterBooleanOperation));
		simpleFilteringView2.comboBoxBooleanOperation.SetDataSourceForCombobox(typeof(FilterBooleanOperation));
	}
	/// <summary>
	/// Turns every parameter that exists or has its own value provider into a filter-by entry,
	/// keeping only Double, String, Integer and ElementId storage types. Each entry gets a value
	/// provider that reads the parameter, the criteria comparers that fit its values, a checker for
	/// typed criteria, and converters between typed text and API values. Anything not overridden
	/// stays the empty provider, empty criteria, string checker and empty converters. The list is
	/// then sorted by name, and an empty filter-by is put first.
	/// </summary>
	public static List<IFilterBy<Element, Parameter, Object>> FillAvailableFiltersCollection(SMParameters smParameters, Autodesk.Revit.DB.Document doc)
	{
		var filters = new List<IFilterBy<Element, Parameter, Object>>();
		var apiStringChecker = new EmptyValueChecker();
		var apiDoubleChecker = new DoubleValueChecker();
		var apiIntChecker = new IntegerValueChecker();

		var emptyValueProvider = new EmptyValueProvider<Element, Parameter, Object>();
		var emptyCriteriasList = new List<ICriteriaComparer<Element, Parameter, Object>>() {
			new EmptyCriteriaComparer<Element, Parameter>()
			};
		var stringCriteriasList = CriteriaProvider<Element, Parameter>.GetAllStringCriteriaComparers();
		var doubleCriteriasList = CriteriaProvider<Element, Parameter>.GetAllDoubleCriteriaComparers();
		var yesNoCriteriasList = CriteriaProvider<Element, Parameter>.GetAllYesNoCriterias();

		var criteriaValueConverterToApi = new EmptyValueConverter();
		var criteriaValueConverterFromApi = new EmptyValueConverter();

		foreach (var param in smParameters)
		{
			if (param.Exists || param.ValueProvider is not null)
			{
				// The negated chain is true exactly when StorageType is Double, String or Integer;
				// ElementId is added explicitly, so parameters with any other storage type produce
				// no entry.
				if (!(param.StorageType != SMParameter.ParameterStorageType.Double && param.StorageType != SMParameter.ParameterStorageType.String && param.StorageType != SMParameter.ParameterStorageType.Integer) ||
					param.StorageType == SMParameter.ParameterStorageType.ElementId)
				{
					IValueCheckForObject valueChecker = apiStringChecker;
					IValueConverter<object, object> valueConverterToApi = criteriaValueConverterToApi;
					IValueConverter<object, object> valueConverterFromApi = criteriaValueConverterFromApi;

					IValueProvider<Element, Parameter> parameterProvider = null;
					IValueGeterAndSetter<Element, Parameter, Object> valueProvider = emptyValueProvider;
					List<ICriteriaComparer<Element, Parameter, Object>> allfitlerOptions = emptyCriteriasList;
					BuiltInParameter bip = BuiltInParameter.INVALID;
					// A built-in parameter is identified by parsing InternalName as a
					// BuiltInParameter name, and Enum.Parse throws on an unknown name without a
					// catch here. If no parse happens or the result is INVALID, the parameter's
					// own BiP is used.
					if (param.Type == SMParameter.ParameterType.BuildInParameter)
						bip = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), param.InternalName);

					if (bip == BuiltInParameter.INVALID)
						bip = param.BiP;

					switch (param.StorageType)
					{
						case SMParameter.ParameterStorageType.Double:
							// Doubles with a valid unit type check and convert typed values using
							// the document and that unit type; other doubles use the plain double
							// checker with the empty converters.
							if (MyUnit.IsValidUnitType(param.ParameterUnitType))
							{
								valueChecker = new ApiValueChecker(doc, param.ParameterUnitType);
								valueConverterToApi = new ToApiValueConverter(doc, param.ParameterUnitType);
								valueConverterFromApi = new FromApiValueConverter(doc, param.ParameterUnitType);
							}
							else
							{
								valueChecker = apiDoubleChecker;
							}

							parameterProvider = GetParameterProvider(param, bip);
							valueProvider = new DoubleByParamValueProvider(parameterProvider);
							allfitlerOptions = doubleCriteriasList;
							break;
						case SMParameter.ParameterStorageType.Integer:
							// A parameter that brings its own value provider uses it directly and
							// is filtered with string criteria.
							if (param.ValueProvider is not null)
							{
								valueProvider = param.ValueProvider;
								allfitlerOptions = stringCriteriasList;
							}
							else
							{
								// Revit stores Yes/No parameters as integers, so they are read as
								// integers but offered the yes/no criteria.
								if (param.DefinitionParameterType == SpecTypeId.Boolean.YesNo)
								{
									parameterProvider = GetParameterProvider(param,bip);
									valueProvider = new IntegerByParamValueProvider(parameterProvider);
									allfitlerOptions = yesNoCriteriasList;
								}
								else if (bip == Autodesk.Revit.DB.BuiltInParameter.MATERIAL_ID_PARAM) //specifikacije -- saj gre za ID-je materialov -- ne pa elementov
								{
									valueChecker = apiStringChecker;
									parameterProvider = GetParameterProvider(param,bip);
									valueProvider = new StringAsValueProviders(parameterProvider);

									allfitlerOptions = stringCriteriasList;
								}
								else if (bip == Autodesk.Revit.DB.BuiltInParameter.FAMILY_WORK_PLANE)
								{
									// The work plane is read through the family's built-in
									// parameter provider instead of GetParameterProvider, and
									// compared as a string.
									valueProvider = new StringAsValueProviders(new ParameterByFamilyBuiltInProvider(Autodesk.Revit.DB.BuiltInParameter.FAMILY_WORK_PLANE));
									
									allfitlerOptions = stringCriteriasList;
								}
								else
								{
									// Remaining integers use the integer checker and the numeric
									// comparers shared with doubles.
									valueChecker = apiIntChecker;
									parameterProvider = GetParameterProvider(param,bip);
									valueProvider = new IntegerByParamValueProvider(parameterProvider);

									allfitlerOptions = doubleCriteriasList;
								}
							}
							break;
						case SMParameter.ParameterStorageType.ElementId:
							parameterProvider = GetParameterProvider(param,bip);
							// Element ids are read through NameByElementIdByParamValueProvider and
							// compared with string criteria, keeping the string checker.
							valueProvider = new NameByElementIdByParamValueProvider(parameterProvider);
							allfitlerOptions = stringCriteriasList;
							break;
						case SMParameter.ParameterStorageType.String:
							parameterProvider = GetParameterProvider(param,bip);
							valueProvider = new StringByParamValueProvider(parameterProvider);
							allfitlerOptions = stringCriteriasList;
							break;
					}
					filters.Add(new ElementFilterBy<Element, Parameter>()
					{
						Name = param.DisplayName, Guid = param.FullGuid,
						Criterias = allfitlerOptions,
						ValueProvider = valueProvider,
						CriteriaValueChecker = valueChecker,
						CriteriaValueConverterToApi = valueConverterToApi,
						CriteriaValueConverterFromApi = valueConverterFromApi
					});
				}
			}
		}

		// AlphanumComparatorFast orders names containing numbers in natural order. The empty
		// filter-by is inserted after sorting, so it is always at index 0, which
		// SetFilteringByConfig relies on as its fallback.
		filters = filters?.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
		filters.Insert(0, new EmptyFilterBy<Element, Parameter>());

		return filters;
	}

	/// <summary>
	/// Chooses how a filter reads the parameter from an element. With a valid built-in parameter,
	/// Source selects the type, host type, host or instance built-in provider. Otherwise the
	/// parameter is looked up by InternalName on the type, host type, host or instance. The shared
	/// flag is true for TypeShared on the type lookup and for InstanceShared on the instance
	/// lookup.
	/// </summary>
	private static IValueProvider<Element, Parameter> GetParameterProvider(SMParameter smParam, BuiltInParameter bip)
	{
		IValueProvider<Element, Parameter> parameterProvider = new EmptyParameterProvider();
		if (bip != BuiltInParameter.INVALID)
		{
			if (smParam.Source == Config.SMParameter.ParameterSource.TypeParameter)
			{
				parameterProvider = new ParameterByTypeBuiltInProvider(bip);
			}
			else if (smParam.Source == Config.SMParameter.ParameterSource.HostType)
			{
				parameterProvider = new ParameterByHostTypeBuiltInProvider(bip);
			}
			else if (smParam.Source == Config.SMParameter.ParameterSource.Host)
			{
				parameterProvider = new ParameterByHostBuiltInProvider(bip);
			}
			else
			{
				parameterProvider = new ParameterByBuiltInProvider(bip);
			}
		}
		else
		{
			if (smParam.Source == Config.SMParameter.ParameterSource.TypeParameter || smParam.Source == Config.SMParameter.ParameterSource.TypeShared)
			{
				parameterProvider = new ParameterByTypeParameterNameProviderAndSharedOrNot(smParam.InternalName, smParam.Source == Config.SMParameter.ParameterSource.TypeShared);
			}
			else if (smParam.Source == Config.SMParameter.ParameterSource.HostType)
			{
				parameterProvider = new ParameterByHostTypeParameterNameProviderAndSharedOrNot(smParam.InternalName, smParam.Source == Config.SMParameter.ParameterSource.TypeShared);
			}
			else if (smParam.Source == Config.SMParameter.ParameterSource.Host)
			{
				parameterProvider = new ParameterByHostParameterNameProviderAndSharedOrNot(smParam.InternalName, smParam.Source == Config.SMParameter.ParameterSource.TypeShared);
			}
			else
			{
				parameterProvider = new ParameterByParameterNameProviderAndSharedOrNot(smParam.InternalName, smParam.Source == Config.SMParameter.ParameterSource.InstanceShared);
			}
		}

		return parameterProvider;
	}
	/// <summary>
	/// Pushes config.ElementsFilter into the filter rows after a load. It runs only when isLoaded
	/// is true and the configuration has filters. Row i is filled from ElementsFilter[i], so the
	/// saved list cannot be longer than the three rows.
	/// </summary>
	private void SetFilteringByConfig()
	{
		if (isLoaded)
		{
			if (!config?.ElementsFilter.IsNullOrEmptyIList() == true)
			{
				if (!AvailableFilters.IsNullOrEmptyIList())
				{
					for (int i = 0; i < config.ElementsFilter.Count; i++)
					{
						// Each saved filter gets its value converters refreshed from the matching
						// filter-by. If the saved GUID is no longer available, they come from the
						// row's first item, the empty filter-by.
						var filterByConfig = AvailableFilters?.Find(x => x.Guid == config.ElementsFilter[i].FilterByGuid) ??  _filterViews[i].comboBoxSearchBy.Items[0] as IFilterBy<Element, Parameter, Object>;
						config.ElementsFilter[i].CriteriaValueConverterFromApi = filterByConfig.CriteriaValueConverterFromApi;
						config.ElementsFilter[i].CriteriaValueConverterToApi = filterByConfig.CriteriaValueConverterToApi;

					}
				}
				try
				{
					for (int i = 0; i < config.ElementsFilter.Count; i++)
					{
						// isLoaded is cleared while the filter-by is selected. The criteria
						// handler fires as the criteria list is rebound, and this stops it from
						// overwriting the saved criteria in config before they are restored.
						isLoaded = false;
						if (!_filterViews[i].comboBoxSearchBy.Items.IsNullOrEmptyIList())
						{
							_filterViews[i].comboBoxSearchBy.SelectedItem = AvailableFilters?.Find(x => x.Guid == config.ElementsFilter[i].FilterByGuid) 
								??  _filterViews[i].comboBoxSearchBy.Items[0];
						}
						// Set again before the criteria are selected, so that selection runs the
						// criteria handler and writes the chosen filter-by and criteria back into
						// config.ElementsFilter[i].
						isLoaded = true;
						if (!_filterViews[i].comboBoxFilterCriterias.Items.IsNullOrEmptyIList())
						{
							_filterViews[i].comboBoxFilterCriterias.SelectedItem = (_filterViews[i].comboBoxSearchBy.SelectedItem as IFilterBy<Element, Parameter, Object>)
								?.Criterias?.Find(x => x.Guid == config.ElementsFilter[i].FilterCriteriaGuid) ??
								_filterViews[i].comboBoxFilterCriterias.Items[0];
						}


						var selectedCriteria = _filterViews[i].comboBoxFilterCriterias.SelectedItem as ICriteriaComparer<Element, Parameter, Object>;

						if (selectedCriteria?.Guid == ParameterNotNullCriteriaComparer<Element, Parameter>.ValueNotNullCriteriaComparerGUID
						  || selectedCriteria?.Guid == ParameterNullCriteriaComparer<Element, Parameter>.ValueNullCriteriaComparerGUID
						  || selectedCriteria?.Guid == BooleanComparers.BooleanYes<Element, Parameter>.BooleanYesGuid
						  || selectedCriteria?.Guid == BooleanComparers.BooleanNo<Element, Parameter>.BooleanNoGuid)
						{
							_filterViews[i].textBoxSearch.Text = "";
							_filterViews[i].textBoxSearch.Enabled = false;
						}
						else
						{
							// Saved criteria text is restored only if the saved filter-by still
							// exists; otherwise the row has fallen back to the empty filter-by and
							// the text is cleared. Setting the text runs the validation handler,
							// so OK reflects the restored rows.
							_filterViews[i].textBoxSearch.Text = AvailableFilters?.Any(x => x.Guid == config.ElementsFilter[i].FilterByGuid) == true ? config.ElementsFilter[i].Criteria : "";
						}

						if (!_filterViews[i].comboBoxBooleanOperation.Items.IsNullOrEmptyIList())
						{
							// A missing saved operation falls back to the enum's default value.
							_filterViews[i].comboBoxBooleanOperation.SelectedValue = (config?.ElementsFilter[i]?.NextFilterJoinOperation).GetValueOrDefault();
						}
					}
				}
				catch
				{ }
			}
		}
	}


	/// <summary>
	/// Sets localized texts, then builds the filter lists with isLoaded false so the combos' change
	/// events do not write into config. OnLoad then fills every other control, the form is
	/// positioned, and the saved filter rows are restored last.
	/// </summary>
	private void FormSortAndMark_Load(object sender, EventArgs e)
	{
		SetMultiLanguage();
		isLoaded = false;
		FillAvailableFilters();
		isLoaded = true;
		OnLoad();
		if (SetFormLocationByMouse)
		{
			MyGUI.SetFormLocationByMouse(this);
		}
		else
		{
			FormSettingsManagerSortMarkBID.LoadFormData(this);
		}


		SetFilteringByConfig();
		
	}

	/// <summary>
	/// Copies the current configuration into the controls; it reruns after another configuration is
	/// loaded or a new target parameter is chosen. Setting checkbox and radio values fires their
	/// handlers, which write the same values back into config.
	/// </summary>
	private void OnLoad()
	{
		LabelSortMarkCategory.Text = config.CategoryName;
		ButtonSortMarkParameter.Text = config.ConfigurationParameter.InternalDisplayName;

		LabelSortMarkElements.Text = globalMode ? Localization.GetString("FormSortMark_LabelSortMarkElements_All") : elementCount.ToString();

		SmParameterCollectorGroupBy.AllParameters = config.AvailableParametersForGroupBy(_smParameters);
		SmParameterCollectorGroupBy.SelectedParameters = config.ParamsGroupBy;

		SmParameterCollectorNumberBy.AllParameters = config.AvailableParametersForNumberBy(_smParameters);
		SmParameterCollectorNumberBy.SelectedParameters = config.ParamsNumberBy;
		SmParameterCollectorSubNumberBy.AllParameters = config.AvailableParametersForNumberBy(_smParameters);
		SmParameterCollectorSubNumberBy.SelectedParameters = config.ParamsSubNumberBy;

		// Only the sort-by collector uses toleration, and SetTolerationText fills it from config
		// afterwards.
		SmParameterCollectorSortBy.HaveToleration = true;
		SmParameterCollectorSortBy.AllParameters = config.AvailableParametersForSortBy(_smParameters);
		SmParameterCollectorSortBy.SelectedParameters = config.ParamsSortBy;
		config.SetTolerationText(ref SmParameterCollectorSortBy);

		SmEnumsConfiguratorMarks.Params = config.GetBuildInParameters();
		if (config.NumberingType == SMNumberingType.WallSubnumberingAndMarking)
		{
			SmWallEnumsConfiguratorMarks.Params = config.GetBuildInParameters();
		}

		// For wall marking, enums saved without any SMEnumWallFunction entry are cleared. The next
		// step then replaces an empty list in any non-Standard configuration with a new SMEnums
		// built from config; a null list is left null.
		if (config.NumberingType == SMNumberingType.WallSubnumberingAndMarking && this.config.Enums?.Count > 0 && !this.config.Enums.Any(x => (x.Value is SMEnumWallFunction)))
		{
			this.config.Enums.Clear();
		}
		if (config.NumberingType != SMNumberingType.Standard && this.config.Enums is not null && this.config.Enums.Count == 0)
		{
			config.Enums = new SMEnums(config);
		}

		// Only one enums configurator receives the enums: the wall one for wall marking, the
		// structural one otherwise.
		if (config.NumberingType == SMNumberingType.WallSubnumberingAndMarking)
		{
			SmWallEnumsConfiguratorMarks.Enums = config.Enums;
		}
		else
		{
			SmEnumsConfiguratorMarks.Enums = config.Enums;
		}
		SmMarkConfiguratorSortMark.Mark = config.Mark;
		SmMarkConfiguratorSortMark.Parameter = this.config.PredefinedParameters.ParameterSortMark;
		SetFormName();
		SmMarkConfiguratorSortMark.AllParameters = config.AvailableParametersForMark(_smParameters, false);
		CheckBoxDoNotNumberTheOnlyItemInGroup.Checked = config.DoNotNumberTheOnlyItemInGroup;
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.Checked = config.DoNotSubNumberTheOnlyItemInGroup;
		RefreshSMParameters();
		// RefreshNonCompact is also called explicitly, because CheckedChanged does not fire when
		// the checkbox already holds the configuration's value.
		CheckBoxNonCompact.Checked = config.NonCompactSorting;
		this.checkBoxUseProjectUnitRounding.Checked = config.UseProjectUnitRounding;
		RefreshNonCompact();
		// These three options have no change handlers; their values reach config only through
		// CollectConfig.
		this.checkBoxExcludeVoids.Checked = config.ExcludeVoidElements;
		this.CheckBoxKeepMarkValue.Checked = config.KeepMarkValue;
		this.CheckBoxClearSortingDataForElements.Checked = config.ClearSortingDataForElements;
		// Marks the form as loaded even when reached from LoadConfiguration or the parameter
		// buttons.
		isLoaded = true;
	}

	/// <summary>
	/// Raised on every close, including Cancel and Select by Filtering, before the form settings
	/// are saved.
	/// </summary>
	private void FormSortAndMark_FormClosed(object sender, FormClosedEventArgs e)
	{
		if (SetDefaultConfiguration is not null)
			SetDefaultConfiguration(sender, e);

		FormSettingsManagerSortMarkBID.SaveFormData(this);
	}

	/// <summary>
	/// Recomputes the parameters the sort-mark configurator shows as used; each of the four
	/// collectors calls this when its selection changes.
	/// </summary>
	public void RefreshSMParameters()
	{
		SmMarkConfiguratorSortMark.UsedParameters = config.AvailableParametersForMark(_smParameters, true);
	}

	/// <summary>
	/// Non-compact numbering disables grouping, numbering, subnumbering, sorting, both marks
	/// editors and the two only-item options; the filters and the sort-mark editor stay editable.
	/// </summary>
	private void RefreshNonCompact()
	{
		SmParameterCollectorGroupBy.Enabled = !config.NonCompactSorting;
		SmParameterCollectorNumberBy.Enabled = !config.NonCompactSorting;
		SmParameterCollectorSubNumberBy.Enabled = !config.NonCompactSorting;
		SmParameterCollectorSortBy.Enabled = !config.NonCompactSorting;
		SmEnumsConfiguratorMarks.Enabled = !config.NonCompactSorting;
		SmWallEnumsConfiguratorMarks.Enabled = !config.NonCompactSorting;
		CheckBoxDoNotNumberTheOnlyItemInGroup.Enabled = !config.NonCompactSorting;
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.Enabled = !config.NonCompactSorting;
	}

	/// <summary>
	/// DialogResult OK is set before the configuration is collected and SaveConfiguration is
	/// raised, so the save handler can read it.
	/// </summary>
	private void buttonOK_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
		CollectConfig();
		if (SaveConfiguration is not null)
			SaveConfiguration(sender, e);
		Close();
	}

	/// <summary>
	/// Reads the three filter rows into a new list in Tag order; if config.ElementsFilter is not
	/// null it must hold at least three entries, since it is indexed 0 to 2.
	/// </summary>
	public List<SMFilter> GetCurrentFilterConfigFromUI()
	{
		return new List<SMFilter>() {
			GetCurrentFilterConfigFromUI(this.simpleFilteringView1, config.ElementsFilter?[0]),
			GetCurrentFilterConfigFromUI(this.simpleFilteringView2, config.ElementsFilter?[1]),
			GetCurrentFilterConfigFromUI(this.simpleFilteringView3, config.ElementsFilter?[2])
		};
	}
	
	/// <summary>
	/// Builds an SMFilter from a row. The selected filter-by supplies the GUID, value provider and
	/// converters; the criteria comparer, its GUID (empty when none is selected) and the typed text
	/// are taken as they are. A filter-by must be selected because its members are read directly;
	/// after Load the first item, the empty filter-by, is selected by default. The join operation
	/// is set only when the row's combo has a selected value.
	/// </summary>
	public SMFilter GetCurrentFilterConfigFromUI(FilteringViewWithNextBooleanOperationSelection simpleFilteringView, SMFilter filter)
	{
		var filterCB = simpleFilteringView.comboBoxSearchBy.SelectedItem as IFilterBy<Element, Parameter, Object>;
		var filterCriteriaCB = simpleFilteringView.comboBoxFilterCriterias.SelectedItem as ICriteriaComparer<Element, Parameter, Object>;
		var filterResult = new SMFilter()
		{
			CriteriaValueConverterToApi = filterCB.CriteriaValueConverterToApi,
			CriteriaValueConverterFromApi = filterCB.CriteriaValueConverterFromApi,
			FilterByGuid = filterCB.Guid,
			ValueProvider = filterCB.ValueProvider,
			CriteriaComparer = filterCriteriaCB,
			FilterCriteriaGuid = (filterCriteriaCB?.Guid) ?? "",
			Criteria = (simpleFilteringView ?. textBoxSearch.Text)
		};
		if (simpleFilteringView.comboBoxBooleanOperation?.SelectedValue is not null)
		{
			filterResult.NextFilterJoinOperation = (FilterBooleanOperation)simpleFilteringView.comboBoxBooleanOperation?.SelectedValue;
		}

		return filterResult;
	}

	/// <summary>
	/// config keeps any edits the change handlers have already written; only the filter rows and
	/// the three unhandled checkboxes are left uncollected.
	/// </summary>
	private void Cancel_Button_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		this.Close();
	}

	private void SMParameterCollectorNumberBy_ParametersChanged()
	{
		RefreshSMParameters();
	}

	private void SmParameterCollectorGroupBy_ParametersChanged()
	{
		RefreshSMParameters();
	}

	private void SmParameterCollectorSubNumberBy_ParametersChanged()
	{
		RefreshSMParameters();
	}

	private void SmParameterCollectorSortBy_ParametersChanged()
	{
		RefreshSMParameters();
	}

	/// <summary>
	/// Replaces the designer texts with localized strings; the two marks tabs and their group boxes
	/// share the same keys.
	/// </summary>
	private void SetMultiLanguage()
	{
		SetFormName();
		LabelCategory.Text = Localization.GetString("FormSortMark_LabelCategory");
		LabelParameter.Text = Localization.GetString("FormSortMark_LabelParameter");
		LabelElements.Text = Localization.GetString("FormSortMark_LabelElements");

		TabPageGrouping.Text = Localization.GetString("FormSortMark_TabPageGrouping");
		TabPageFiltering.Text = Localization.GetString("FormSortMark_TabPageFiltering");
		TabPageNumbering.Text = Localization.GetString("FormSortMark_TabPageNumbering");
		TabPageSubNumbering.Text = Localization.GetString("FormSortMark_TabPageSubNumbering");
		TabPageSorting.Text = Localization.GetString("FormSortMark_TabPageSorting");
		TabPageMarks.Text = Localization.GetString("FormSortMark_TabPageMarks");
		TabPageWallMarks.Text = Localization.GetString("FormSortMark_TabPageMarks");
		TabPageSortMark.Text = Localization.GetString("FormSortMark_TabPageSortMark");

		GroupBoxGrouping.Text = Localization.GetString("FormSortMark_GroupBoxGrouping");
		GroupBoxFiltering.Text = Localization.GetString("FormSortMark_GroupBoxFiltering");
		GroupBoxNumbering.Text = Localization.GetString("FormSortMark_GroupBoxNumbering");
		GroupBoxSubNumbering.Text = Localization.GetString("FormSortMark_GroupBoxSubNumbering");
		GroupBoxSorting.Text = Localization.GetString("FormSortMark_GroupBoxSorting");
		GroupBoxMarks.Text = Localization.GetString("FormSortMark_GroupBoxMarks");
		GroupBoxWallMarks.Text = Localization.GetString("FormSortMark_GroupBoxMarks");
		GroupBoxSortMark.Text = Localization.GetString("FormSortMark_GroupBoxSortMark");

		this.buttonSelectFiltered.Text = Localization.GetString("labelSelectByFiltering", "Select by Filtering");
		
		this.buttonBack.Text = Localization.GetString("labelBack", "Back");

		LabelDescGrouping.Text = Localization.GetString("FormSortMark_LabelDescGrouping");
		LabelDescNumbering.Text = Localization.GetString("FormSortMark_LabelDescNumbering");
		LabelDescSubNumbering.Text = Localization.GetString("FormSortMark_LabelDescSubNumbering");
		LabelDescSorting.Text = Localization.GetString("FormSortMark_LabelDescSorting");
		LabelDescMarks.Text = Localization.GetString("FormSortMark_LabelDescMarks");
		LabelDescSortMark.Text = Localization.GetString("FormSortMark_LabelDescSortMark");

		radioButtonAscending.Text = Localization.GetString("radioButtonAscending", "Ascending");
		radioButtonDescending.Text = Localization.GetString("radioButtonDescending", "Descending");
		labelSortBy.Text = Localization.GetString("labelSortBy", "Sort order :");
		ButtonOK.Text = Localization.GetString("buttonOK");
		ButtonCancel.Text = Localization.GetString("buttonCancel");

		CheckBoxNonCompact.Text = Localization.GetString("FormSortMark_checkBoxNonCompact");
		this.checkBoxUseProjectUnitRounding.Text = Localization.GetString("labelUseProjectUnitRounding", "Use Project Unit Rounding");
		this.checkBoxExcludeVoids.Text = Localization.GetString("checkBoxExcludeVoids", "Exclude Void Elements");
		CheckBoxDoNotNumberTheOnlyItemInGroup.Text = Localization.GetString("FormSortMark_CheckBoxDoNotNumberTheOnlyItemInGroup");
		CheckBoxDoNotSubNumberTheOnlyItemInGroup.Text = Localization.GetString("FormSortMark_CheckBoxDoNotSubNumberTheOnlyItemInGroup");
		this.CheckBoxKeepMarkValue.Text = Localization.GetString("checkBoxKeepMarkValue", "Do not override calculated Sort Mark value");
		this.CheckBoxClearSortingDataForElements.Text = Localization.GetString("checkBoxClearPreviousSortDataFromElements", "Clear Previous Sorting Data from Elements");

	}

	/// <summary>
	/// The title is the localized form name plus the category; if config is null, the catch leaves
	/// only the form name. The sort-mark parameter's display name is appended when either the
	/// configuration parameter or the sort-mark parameter has a name other than blank or the
	/// "(Result parameter name)" placeholder.
	/// </summary>
	private void SetFormName()
	{
		try
		{
			this.Text = Localization.GetString("FormSortMark") + " - " + config.CategoryName;
		}
		catch
		{
			this.Text = Localization.GetString("FormSortMark");
		}

		if (config is not null && config.ConfigurationParameter is not null && !string.IsNullOrWhiteSpace(config.ConfigurationParameter.InternalName) && config.ConfigurationParameter.InternalName != "(Result parameter name)")
		{
			this.Text = this.Text + " - " + Localization.GetString("labelParameter") + ": \"" + config.PredefinedParameters.ParameterSortMark.InternalDisplayName + "\"";
		}
		else if (config is not null && config.PredefinedParameters.ParameterSortMark is not null && !string.IsNullOrWhiteSpace(config.PredefinedParameters.ParameterSortMark.InternalName) && config.PredefinedParameters.ParameterSortMark.InternalName != "(Result parameter name)")
		{
			this.Text = this.Text + " - " + Localization.GetString("labelParameter") + ": \"" + config.PredefinedParameters.ParameterSortMark.InternalDisplayName + "\"";
		}
	}

	/// <summary>
	/// These handlers write straight into config, so the change remains in the configuration object
	/// even if the dialog is cancelled.
	/// </summary>
	private void CheckBoxDoNotNumberTheOnlyItemInGroup_CheckedChanged(object sender, EventArgs e)
	{
		config.DoNotNumberTheOnlyItemInGroup = CheckBoxDoNotNumberTheOnlyItemInGroup.Checked;
	}

	private void CheckBoxDoNotSubNumberTheOnlyItemInGroup_CheckedChanged(object sender, EventArgs e)
	{
		config.DoNotSubNumberTheOnlyItemInGroup = CheckBoxDoNotSubNumberTheOnlyItemInGroup.Checked;
	}

	/// <summary>
	/// Toggling non-compact numbering enables or disables the dependent editors at once.
	/// </summary>
	private void CheckBoxNonCompact_CheckedChanged(object sender, EventArgs e)
	{
		config.NonCompactSorting = CheckBoxNonCompact.Checked;
		RefreshNonCompact();
	}
	private void CheckBoxUseProjectUnitRounding_CheckedChanged(object sender, EventArgs e)
	{
		config.UseProjectUnitRounding = this.checkBoxUseProjectUnitRounding.Checked;
	}

	/// <summary>
	/// Handles F1 on any control by showing the application help.
	/// </summary>
	public void OpenHelp(object sender, HelpEventArgs hlpevent)
	{
		AppDomainUtils.ConfigAppDomain.ShowHelp();
	}

	private void radioButtonDescending_CheckedChanged(object sender, EventArgs e)
	{
		config.DescendingSort = radioButtonDescending.Checked;
	}

	/// <summary>
	/// Asks for a text parameter of the form's category to receive the calculated value; a blank
	/// result means nothing was chosen and nothing changes. A returned shared parameter name takes
	/// precedence over the parameter name. The choice is written to both ConfigurationParameter and
	/// the sort-mark predefined parameter, and OnLoad then refreshes the labels and title.
	/// </summary>
	private void LabelSortMarkParameter_Click(object sender, EventArgs e)
	{
		string message = Localization.GetString("messageSelectParameterToEnterCalculatedValueIn");
		string preText = string.Format(Localization.GetString("labelSelectedCategory"), this._category.Name);
		string sharedParamName = string.Empty;
		string parameterName = InstaceTextParametersGetter.GetTextParameter(this.DocH.Doc, this._category, ref sharedParamName, "SortMark", message, 400, 0, preText);

		if (!string.IsNullOrWhiteSpace(parameterName))
		{
			config.ConfigurationParameter.InternalName = !string.IsNullOrWhiteSpace(sharedParamName) ? sharedParamName : parameterName;
			config.PredefinedParameters.ParameterSortMark.InternalName = config.ConfigurationParameter.InternalName;
			OnLoad();
		}
	}

	/// <summary>
	/// Uses the same parameter prompt, but passes the chosen name to ReloadConfigurations and then
	/// refreshes the controls with OnLoad.
	/// </summary>
	private void buttonBack_Click(object sender, EventArgs e)
	{
		string message = Localization.GetString("messageSelectParameterToEnterCalculatedValueIn");
		string preText = string.Format(Localization.GetString("labelSelectedCategory"), this._category.Name);
		string sharedParamName = string.Empty;
		string parameterName = InstaceTextParametersGetter.GetTextParameter(this.DocH.Doc, this._category, ref sharedParamName, "SortMark", message, 400, 0, preText);

		if (!string.IsNullOrWhiteSpace(parameterName))
		{
			ReloadConfigurations((!string.IsNullOrWhiteSpace(sharedParamName) ? sharedParamName : parameterName));
			OnLoad();
		}
	}

	/// <summary>
	/// Same path as OK but with DialogResult.Yes, which lets the caller tell a filtered-selection
	/// request from a plain OK.
	/// </summary>
	private void buttonSelectFiltered_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Yes;
		CollectConfig();
		if (SaveConfiguration is not null)
			SaveConfiguration(sender, e);
		Close();
	}

	/// <summary>
	/// Copies into config the values that are not written live: the three filter rows and the
	/// exclude-voids, keep-mark and clear-sorting-data checkboxes. Does nothing when config is
	/// null.
	/// </summary>
	void CollectConfig()
	{
		if (this.config is not null)
		{
			var filterList = this.GetCurrentFilterConfigFromUI();
			this.config.ElementsFilter = filterList;
			this.config.ExcludeVoidElements = this.checkBoxExcludeVoids.Checked;
			this.config.KeepMarkValue = this.CheckBoxKeepMarkValue.Checked;
			this.config.ClearSortingDataForElements = this.CheckBoxClearSortingDataForElements.Checked;
		}
	}
}
