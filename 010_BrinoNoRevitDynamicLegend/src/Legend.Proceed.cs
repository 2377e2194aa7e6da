/*
 * Builds or refreshes a dynamic legend on a Revit legend view. Proceed captures the active
 * document and view, then starts a transaction with a failure preprocessor. GetData, via
 * CheckConditions, validates the view and loads the DynamicLegend stored on it, then gathers
 * categories and elements. A modal form is reopened in a loop, and each exit code triggers picking
 * a column or row line and a window selection. On OK the legend is serialized onto the view and
 * the transaction committed; otherwise it is rolled back. In auto-update mode earlier state is
 * reused, no transaction is opened here, and the minimized form drives itself through its shown
 * handler.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrinoNo.Revit.Extentions;
using System.Windows.Forms;
using Autodesk.Revit.DB.Architecture;
using BrinoNo.ElementExtentions;
using System.Collections;
using BrinoNo.Global;
using BrinoNo.Revit.Extentions.BID;
using BrinoNo.Revit.DynamicLegend.Serialization;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.Utilities;
using Ac.Mui;
using Dt = System.Data.DataTable;
using Et = BrinoNo.ElementExtentions.ElementInfoCS;
using En = BrinoNo.Revit.Extentions;
using View = Autodesk.Revit.DB.View;
using KeyValue = BrinoNo.ElementExtentions.StorageClasses.KeyValue;

namespace BrinoNo.Revit.DynamicLegend
{
	public partial class Legend
	{
		/// <summary>
		/// Splits the grid rows into legend pages, opening a new page each time the values in the
		/// matched parameter columns differ from the previous row. For example, values X, X, Y give
		/// pages [row1, row2] and [row3]. Pages are appended to _legendPagesData.Pages, which is
		/// not cleared here.
		/// </summary>
		void SetPagesData(DataGridView dgv, List<ParameterInfo> list)
		{
			List<string> columnNames = new List<string>();

			foreach (DataGridViewColumn column in dgv.Columns)
			{
				// Only grid columns that match an entry in the list take part in the comparison,
				// and the entry's Name, not the column name, is later used to read the cells.
				ParameterInfo sp = ParameterInfo.GetFromList(list, column.Name);

				if (sp != null)
				{
					columnNames.Add(sp.Name);
				}
			}

			List<KeyValue> currentKeyValueList = new List<KeyValue>();
			foreach (string columnName in columnNames)
			{
				// Seeded with null values so the first row has no real previous values; since
				// pageData is still null, the first row always opens a page.
				currentKeyValueList.Add(new KeyValue(columnName, null));
			}

			LegendPageData pageData = null;

			foreach (DataGridViewRow row in dgv.Rows)
			{
				List<KeyValue> newPageAddictionKeyValueList = new List<KeyValue>();
				foreach (string columnName in columnNames)
				{
					newPageAddictionKeyValueList.Add(new KeyValue(columnName, row.Cells[columnName].Value.ToString()));
				}

				// Compares this row's values with the previous row's values, column by column.
				bool addToOldPage = KeyValue.AreValuesEquals(newPageAddictionKeyValueList, currentKeyValueList);

				if (addToOldPage && pageData != null)
				{
					pageData.Rows.Add(row);
					currentKeyValueList = new List<KeyValue>();
					foreach (string columnName in columnNames)
					{
						// Tracks the current row's values so the next row is compared with this
						// one.
						currentKeyValueList.Add(new KeyValue(columnName, row.Cells[columnName].Value.ToString()));
					}
				}
				else
				{
					pageData = new LegendPageData();
					pageData.Rows = new List<DataGridViewRow>();
					_legendPagesData.Pages.Add(pageData);
					pageData.Rows.Add(row);
					currentKeyValueList = new List<KeyValue>();
					foreach (string columnName in columnNames)
					{
						currentKeyValueList.Add(new KeyValue(columnName, row.Cells[columnName].Value.ToString()));
					}
				}
			}
		}

		/// <summary>
		/// Returns the grid's visible columns minus those whose selected parameter has its "Hide"
		/// value set to true.
		/// </summary>
		internal List<DataGridViewColumn> GetColumns(DataGridView dataGridView)
		{
			var visibleColumns = DgvUtils.GetVisibleColumns(dataGridView);

			var pageBreakParameters = DynamicLegend.SelectedParameters
				.Select(sp => new { sp, isPageBreak = KeyValue.GetItemValueAsBoolean(sp.KeyValueList, "Hide") })
				.Where(a => a.isPageBreak)
				.Select(a => a.sp)
				.ToList();

			Dictionary<string, int> columnsIndexes = new Dictionary<string, int>();
			foreach (ParameterInfo pageBreakParameter in pageBreakParameters)
			{
				int idx = -1;
				// idx is the position within visibleColumns, so it can be used directly with
				// RemoveAt below.
				foreach (DataGridViewColumn column in visibleColumns)
				{
					idx++;
					if (pageBreakParameter.Name == column.Name)
					{
						columnsIndexes.Add(column.Name, idx);
					}
				}
			}

			// Indexes are removed from highest to lowest so earlier removals do not shift later
			// ones. For example, with visible [A, B, C] and B, C hidden, index 2 is removed and
			// then index 1, leaving [A].
			var indexesToDelete = columnsIndexes
				.Select(item => new { item, idx = item.Value })
				.OrderByDescending(a => a.idx)
				.Select(a => a.idx);

			foreach (int index in indexesToDelete)
			{
				visibleColumns.RemoveAt(index);
			}

			return visibleColumns;
		}

		/// <summary>
		/// Handler for the auto-update run: it triggers the pick-rows button in code instead of
		/// waiting for the user, then closes the form with OK so Proceed serializes the result.
		/// </summary>
		void UpdateLegend_FormAfterShown(object sender, EventArgs e)
		{
			CreateLegendForm form = sender as CreateLegendForm;
			if (form != null)
			{
				form.legendControl.buttonPickRows_Click(null, null);
				form.legendControl.buttonPickRows_Click(null, null);
				form.DialogResult = DialogResult.OK;
				form.Close();
			}
		}

		/// <summary>
		/// For each preselected family entry (Key is the type id, Value identifies the document),
		/// finds the placed instances of that type and hands each to AddElementInfoCS2Collections.
		/// Entries whose document or type cannot be resolved, or whose type is not a FamilySymbol,
		/// are skipped.
		/// </summary>
		void UpdateElementInfoCS2Collections()
		{
			foreach (KeyValue kvp in DynamicLegend.PreselectedFamilies)
			{
				Document doc = DocumentUtils.GetDocument(DbDocument, kvp.Value);
				if (doc != null)
				{
					ElementType elementType = CollectorUtils.GetElement(doc, kvp.Key) as ElementType;
					if (elementType != null)
					{
						string fullETid = elementType.GetFullId();
						FilteredElementCollector collector = new FilteredElementCollector(elementType.Document);

						if (elementType is FamilySymbol)
						{
							FamilySymbol famSym = elementType as FamilySymbol;
							FamilySymbolFilter filter = new FamilySymbolFilter(famSym.Family.Id);
							// Gathers all instances in the type's category. They are then narrowed
							// to those whose type's full id equals this type's full id, so
							// same-named types from another document do not match.
							collector.OfCategoryId(elementType.Category.Id).WhereElementIsNotElementType();
							IEnumerable<Element> elements = collector.Select(elem => new { elem, fullId = elem.GetObjectTypeAsElementType().GetFullId() })
								.Where(a => a.fullId == fullETid)
								.Select(a => a.elem);
							foreach (Element elem in elements)
							{
								AddElementInfoCS2Collections(elem);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the rows whose "Select" cell holds true. DBNull cells are skipped, and any row
		/// whose cell cannot be read as a Boolean is skipped through the empty catch.
		/// </summary>
		List<DataGridViewRow> GetSelectedRows(DataGridView dataGrid)
		{
			List<DataGridViewRow> rows = new List<DataGridViewRow>();
			foreach (DataGridViewRow r in dataGrid.Rows)
			{
				try
				{
					if (r.Cells["Select"].Value is DBNull) continue;
					bool isSelected = (Boolean)r.Cells["Select"].Value;
					if (isSelected)
					{
						rows.Add(r);
					}
				}
				catch (Exception)
				{
				}
			}
			return rows;
		}

		/// <summary>
		/// Reads a picked detail line's length into length and derives its direction from its
		/// bounding box in _view. The button shows the direction caption plus the length, converted
		/// to document units and rounded to 2 decimals.
		/// </summary>
		void SetPickedLineData(ref DetailLine detailLine, Button button, ref double length, ref ArrayDirection arrayDirection)
		{
			BoundingBoxXYZ bb = detailLine.get_BoundingBox(_view);
			if (bb != null)
			{
				Parameter parameter = detailLine.GetParameter(BuiltInParameter.CURVE_ELEM_LENGTH);
				if (parameter != null)
				{
					if (parameter.StorageType == StorageType.Double)
					{
						// The length is stored in Revit internal units whether or not a direction
						// is found below.
						length = parameter.AsDouble();
						string updateTimeText = null;

						// A near-zero X span (under 0.001) means the line runs vertically; a
						// near-zero Y span means it runs horizontally. A slanted line leaves
						// arrayDirection unchanged and sets the button text to null.
						if (Math.Abs(bb.Min.X - bb.Max.X) < 0.001)
						{
							updateTimeText = Localization.GetString("globalCaptionVerticalDown") + "; " + Convert.ToString(Math.Round(length.Document_Length_DUT_FromApi(DbDocument), 2));
							arrayDirection = ArrayDirection.Vertical;
						}
						else if (Math.Abs(bb.Min.Y - bb.Max.Y) < 0.001)
						{
							updateTimeText = Localization.GetString("globalCaptionHorizontalRight") + "; " + Convert.ToString(Math.Round(length.Document_Length_DUT_FromApi(DbDocument), 2));
							arrayDirection = ArrayDirection.Horizontal;
						}
						if (detailLine != null)
						{
							if (button != null)
							{
								button.Text = updateTimeText;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Prepares everything the form needs and returns false at the first failed step.
		/// CheckConditions must succeed first because it loads DynamicLegend from the view.
		/// </summary>
		bool GetData()
		{
			if (!CheckConditions()) return false;

			if (DynamicLegend.SelectedParameters != null)
			{
				// Persists the current parameter and grouping choices before collecting elements.
				ElementBrowser.SaveSelectedParameters(DynamicLegend.SelectedParameters, ElementInfoControlerDl.ParametersFileName);
			}
			if (DynamicLegend.GroupFields != null)
			{
				if (DynamicLegend.GroupFields.Count > 0)
				{
					ElementInfoControlerDl.SerializeSelected(DynamicLegend.GroupFields);
				}
			}

			List<Element> legendComponents = null;
			List<Element> rasterElements = null;

			_legendBlockSelectedElementsTagsCount = GetLegendTagsCount(DbDocument, _legendBlockSelectedElements, _legendFamilyNameShort);
			legendComponents = DynamicLegend.GetLegendComponents(DynamicLegend.StartBlock);
			rasterElements = DynamicLegend.GetRasterImages(DynamicLegend.StartBlock);
			if (legendComponents == null) return false;
			// A single raster image in the start block initializes RasterData once; existing
			// raster data is kept.
			if (rasterElements.Count == 1 && DynamicLegend.RasterData == null)
			{
				RasterData rasterData = RasterData.Init(rasterElements[0], _view);
				DynamicLegend.RasterData = rasterData;
			}
			if (DynamicLegend.Categories == null) DynamicLegend.Categories = new List<CategoryDL>();
			// With no stored categories, each legend component contributes the category of the
			// type it displays.
			if (DynamicLegend.Categories.Count == 0)
			{
				foreach (Element elem in legendComponents)
				{
					Element eTypeElem = elem.GetParameterValueAsElement(BuiltInParameter.LEGEND_COMPONENT);
					DynamicLegend.AddCategory(eTypeElem.Category);
				}
			}

			_allDocuments = DbDocument.GetAllDocuments();

			// Categories is non-null here, so the prompt runs when raster data exists and no
			// category was found. The user then chooses from the document's legend categories, and
			// cancelling aborts.
			if (DynamicLegend.Categories == null || (DynamicLegend.RasterData != null && DynamicLegend.Categories.Count == 0))
			{
				HashSet<int> Ids = GetAllLegendCategories(DbDocument);
				List<Category> categories = new List<Category>();
				ModifyElementsCategories modifyElementsCategories = new ModifyElementsCategories(DbDocument);
				modifyElementsCategories.CategoryIds = Ids;
				modifyElementsCategories.MultiSelect = true;

				bool check = modifyElementsCategories.PromptSelectCategory();

				categories = modifyElementsCategories.SelectedCategories;

				if (!check) return false;

				foreach (Category cat in categories)
				{
					DynamicLegend.AddCategory(cat);
				}
			}

			if (!GetElements()) return false;

			return true;
		}

		/// <summary>
		/// Counts generic annotation symbols whose type's family name starts with
		/// LegendFamilyNameShort. Elements that raise an error are silently not counted.
		/// </summary>
		static int GetLegendTagsCount(Document oDocument, IEnumerable<Element> esElements, string LegendFamilyNameShort)
		{
			int num = 0;
			int idInt = oDocument.Settings.Categories.get_Item(BuiltInCategory.OST_GenericAnnotation).Id.IntegerValue;
			foreach (Element element in esElements)
			{
				try
				{
					if (element.Category != null)
					{
						if (element.Category.Id.IntegerValue == idInt)
						{
							if (element is AnnotationSymbol)
							{
								Parameter parameter = element.GetParameter(BuiltInParameter.ELEM_TYPE_PARAM);
								if (parameter != null)
								{
									Element element1 = CollectorUtils.GetElement(oDocument, parameter.AsElementId());
									Parameter parameter1 = element1.GetParameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
									if (parameter1 != null)
									{
										// Padding before Substring prevents an out-of-range error
										// for names shorter than the prefix. For example, with
										// prefix "DL" and family "D", the padded "D  " gives "D ",
										// which does not match.
										if ((parameter1.AsString().PadRight(LegendFamilyNameShort.Length + 1)).Substring(0, LegendFamilyNameShort.Length) == LegendFamilyNameShort)
										{
											num++;
										}
									}
								}
							}
						}
					}
				}
				catch { }
			}
			return num;
		}

		/// <summary>
		/// Validates the active view and loads DynamicLegend from it; every failure shows a
		/// localized message and returns false. Any exception reports message011.
		/// </summary>
		bool CheckConditions()
		{
			try
			{
				if (_view.ViewType == ViewType.Legend)
				{

				}
				else
				{
					UtilitiesDynamicLegend.ShowMessage("message001");
					return false;
				}

				DynamicLegend = Serialization.DynamicLegend.Init(_view, true);

				// PageData marks this view as an extra page of another legend. The message names
				// the main view, or uses message010 when that view no longer exists.
				if (DynamicLegend.PageData != null)
				{
					View mainView = CollectorUtils.GetElement(DbDocument, DynamicLegend.PageData.MainViewId) as View;
					if (mainView == null)
					{
						UtilitiesDynamicLegend.ShowMessage("message010");
					}
					else
					{
						UtilitiesDynamicLegend.ShowMessage("message009", mainView.Name);
					}

					return false;
				}

				if (DynamicLegend.IsDuplicateView(_view))
				{
					UtilitiesDynamicLegend.ShowMessage("message007");
					return false;
				}

				bool checkres = SetLegendBlockSelectedElements();
				if (!checkres) return false;

				if (_legendBlockSelectedElements.Count == 0)
				{
					UtilitiesDynamicLegend.ShowMessage("message008");
					return false;
				}

				int rasterCount = 0;
				// A raster count above zero means the legend is driven by a raster image. Errors
				// while counting leave the count at whatever was reached.
				try
				{
					// A raster recorded in RasterData counts as one without looking at the view.
					if (DynamicLegend.RasterData != null)
					{
						if (DynamicLegend.RasterData.UID != null)
						{
							rasterCount = 1;
						}
					}
					if (rasterCount == 0)
					{
						rasterCount = DynamicLegend.GetRasterImages(DynamicLegend.StartBlock).Count;
						try
						{
							if (rasterCount == 1)
							{
								CopyReserved();
							}
						}
						catch { }
						if (rasterCount == 0 && DynamicLegend.RowsBlock != null)
						{
							rasterCount = DynamicLegend.GetRasterImages(DynamicLegend.RowsBlock).Count;
						}
					}
				}
				catch { }

				// A raster-based legend returns success early, skipping the legend component and
				// annotation symbol checks below.
				if (rasterCount > 0)
				{
					return true;
				}

				if (DynamicLegend.GetLegendComponents(DynamicLegend.StartBlock).Count < 1)
				{
					UtilitiesDynamicLegend.ShowMessage("message004");
					return false;
				}

				if (DynamicLegend.GetAnnotationSymbols(DynamicLegend.StartBlock, _legendFamilyNameShort).Count < 1)
				{
					UtilitiesDynamicLegend.ShowMessage("message006", _legendFamilyNameShort);
					return false;
				}

				// Reached only for component-based legends after both block checks pass.
				CopyReserved();
			}
			catch
			{
				UtilitiesDynamicLegend.ShowMessage("message011");
				return false;
			}

			return true;
		}

		/// <summary>
		/// While columns exist but no column line has been picked yet, duplicates the active view
		/// with detailing. It then sets the dynamic legend view parameter on the copy to an empty
		/// string so the copy does not carry the original's value. Errors are ignored.
		/// </summary>
		void CopyReserved()
		{
			try
			{
				if (DynamicLegend.Columns != null && DynamicLegend.Columns.SelectedUID == null)
				{
					var dupView = DbDocument.ActiveView.DuplicateWithDetailing();
					if (dupView != null)
					{
						dupView.SetParameterValue(GlobalConstantsDL.DynamicLegend_ViewParameterName, "");
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Runs a full create/edit session. With autoUpdate the caller must already have set the
		/// document, view, names and transaction fields, since they are only assigned in manual
		/// mode. With checkForGetData false, GetData is skipped and its results must already exist.
		/// </summary>
		public void Proceed(UIApplication uiApp, string legendFamilyNameShort, string legendDetailItemName, DataExtractionType dataExtraction, bool autoUpdate, bool checkForGetData = true)
		{
			GC.Collect();

			_autoUpdate = autoUpdate;

			if (!_autoUpdate)
			{
				_uiApp = uiApp;
				_view = _uiApp.ActiveUIDocument.ActiveView;
				DbDocument = _uiApp.ActiveUIDocument.Document;
				UiDocument = _uiApp.ActiveUIDocument;
				DataExtraction = dataExtraction;
			}

			if (!_autoUpdate)
			{
				_legendFamilyNameShort = legendFamilyNameShort;
				_legendDetailItemName = legendDetailItemName;
			}

			if (!_autoUpdate)
			{
				_transaction = new Transaction(DbDocument);
				En.Utilities.FailureHandlingUtilities.SetFailureHandling(ref _transaction, new LegendFailuresPreprocessor());
				_transaction.Start(Localization.GetString("commandCreateEditDynamicLegend"));
			}

			// When GetData fails, a manual run rolls back its transaction; an auto-update run does
			// nothing.
			if (checkForGetData && !GetData())
			{
				try
				{
					if (!_autoUpdate)
					{
						_transaction.RollBack();
					}
				}
				catch { }
			}
			else
			{
				if (_autoUpdate)
				{
					// An auto-update that finds no elements removes the columns, sets
					// _proceedEmptyElements and returns without showing the form.
					if (_allElements.Count == 0)
					{
						DeleteColumns();
						_proceedEmptyElements = true;
						return;
					}
				}


				_form = new CreateLegendForm(_uiApp, this);

				if (_autoUpdate)
				{
					_form.FormAfterShown += UpdateLegend_FormAfterShown;
					_form.WindowState = FormWindowState.Minimized;
				}

				int height = 495;
				_form.Height = height;
				_form.MinimumSize = new System.Drawing.Size(885, height);
				_form.elementBrowser.bidBrowser.splitContainer1.Panel1MinSize = 125;
				_form.elementBrowser.bidBrowser.splitContainer1.Panel2MinSize = 650;
				_form.ShowDialog(_allDocuments, _allElements, _selectedElements);

				// Each pass handles the form's exit code and reopens the form with
				// ShowDialog(true). Any other exit code ends the loop.
				while (true)
				{
					if (_form.ExitCode == CreateLegendForm.ExitCodeEnum.AdjustView)
					{
						SelectionUtils.PickOne(uiApp.ActiveUIDocument);
						_form.ExitCode = CreateLegendForm.ExitCodeEnum.Undefined;
						_form.ShowDialog(true);
					}
					else if (_form.ExitCode == CreateLegendForm.ExitCodeEnum.PickColumns)
					{
						ArrayDirection arrayDirection = ArrayDirection.Undefined;
						double length = 0;
						DetailLine detailLine = PickLine(_form.legendControl.buttonPickColumns, ref arrayDirection, ref length);
						if (detailLine == null)
						{
							_form.ExitCode = CreateLegendForm.ExitCodeEnum.Undefined;
							_form.ShowDialog(true);
							continue;
						}
						// The picked line's UniqueId is stored before the window selection, so it
						// stays recorded even if no elements are selected.
						DynamicLegend.Columns.SelectedUID = detailLine.UniqueId;

						List<Element> selectedElements = WindowSelect();
						if (selectedElements != null)
						{
							En.Utilities.ProgressUtilities.ShowProgress(Localization.GetString("messageUpdatingLegend"), true, false);
							foreach (Element el in selectedElements)
							{
								DynamicLegend.Columns.AddUid(el.UniqueId);
							}
							ArrayColumns(_form.GetDataGridView(), arrayDirection, length, selectedElements);
						}
						_form.ExitCode = CreateLegendForm.ExitCodeEnum.Undefined;
						_form.elementBrowser.bidBrowser.RefreshDataNeeded = false;
						En.Utilities.ProgressUtilities.Hide();
						_form.ShowDialog(true);

					}
					else if (_form.ExitCode == CreateLegendForm.ExitCodeEnum.PickRows)
					{
						SortedDictionary<int, View> views = null;
						int pagesNeededInt = -1;

						// Rows are arrayed only when the page split succeeds, which includes
						// creating any extra page views.
						if (CheckElements4RowArray(ref views, ref pagesNeededInt))
						{
							ArrayDirection arrayDirection = ArrayDirection.Undefined;
							double length = 0;

							DetailLine detailLine = null;
							if (_autoUpdate)
							{
								detailLine = CollectorUtils.GetElement(DbDocument, DynamicLegend.Rows.SelectedUID) as DetailLine;
								// A missing stored rows line is handled by the null check below.
								if (detailLine != null)
								{
									length = detailLine.GeometryCurve.Length;
									arrayDirection = GetArrayDirection(_view, detailLine);
								}
							}
							else
							{
								detailLine = PickLine(_form.legendControl.buttonPickRows, ref arrayDirection, ref length);
							}
							if (detailLine == null)
							{
								_form.ExitCode = CreateLegendForm.ExitCodeEnum.Undefined;
								_form.ShowDialog(true);
								continue;
							}

							DynamicLegend.Rows.SelectedUID = detailLine.UniqueId;

							List<Element> selectedElements = null;
							if (_autoUpdate)
							{
								// Auto-update reuses the elements stored for the rows block
								// instead of asking the user.
								selectedElements = DynamicLegend.GetElementsAsElementSet(DbDocument, DynamicLegend.Rows);
							}
							else
							{
								selectedElements = WindowSelect();
							}

							if (selectedElements != null)
							{
								En.Utilities.ProgressUtilities.ShowProgress(Localization.GetString("messageUpdatingLegend"), true, false);
								bool check = CheckPickRowsSelection(selectedElements);
								if (check)
								{

									if (!_autoUpdate)
									{
										// Only a manual run takes the filter and sort from the
										// browser; auto-update keeps the stored ones.
										DynamicLegend.RowFilter = _form.elementBrowser.bidBrowser.RowFilter;
										DynamicLegend.RowFilterGrid = _form.elementBrowser.bidBrowser.RowFilterGrid;
										DynamicLegend.Sort = _form.elementBrowser.bidBrowser.Sort;
									}


									DataGridView dgv = _form.GetDataGridView();
									ArrayRows(dgv, arrayDirection, length, selectedElements, views, pagesNeededInt);
								}
							}
						}

						En.Utilities.ProgressUtilities.Hide();

						if (_autoUpdate)
						{
							// Auto-update performs a single rows pass and then leaves the loop.
							break;
						}
						_form.ExitCode = CreateLegendForm.ExitCodeEnum.Undefined;
						_form.elementBrowser.bidBrowser.RefreshDataNeeded = false;
						_form.ShowDialog(true);
					}
					else
					{
						break;
					}
				}
				if (_form.DialogResult == DialogResult.OK)
				{
					DynamicLegend.SetRowsPerPage(_form.legendControl.textBoxRowsPerPage.Text);

					if (DataExtraction == DataExtractionType.Full)
					{
						// A full extraction clears PreselectedFamilies, so the next run is not
						// restricted to those families.
						DynamicLegend.PreselectedFamilies = null;
					}

					if (!_autoUpdate)
					{
						DynamicLegend.LastUpdate = null;
					}

					if (!_autoUpdate)
					{
						// Without a rows block, stored row filters and sort are reset to empty
						// lists before serializing.
						if (DynamicLegend.RowsBlock == null || DynamicLegend.RowsBlock.UIDs.Count == 0)
						{
							DynamicLegend.RowFilter = new List<KeyValue>();
							DynamicLegend.RowFilterGrid = new List<KeyValue>();
							DynamicLegend.Sort = new List<string>();
						}
					}

					DynamicLegend.Serialize(_view);

					if (!_autoUpdate)
					{
						_transaction.Commit();
					}
				}
				else
				{
					if (!_autoUpdate)
					{
						_transaction.RollBack();
					}
				}
			}
		}

		/// <summary>
		/// Builds the page split and reports whether rows can be arrayed. A single page returns
		/// true with views left null and pagesNeededInt unchanged at -1.
		/// </summary>
		bool CheckElements4RowArray(ref SortedDictionary<int, View> views, ref int pagesNeededInt)
		{
			SetPagesData();

			if (_legendPagesData.Pages.Count == 1)
			{
				return true;
			}
			else
			{
				views = new SortedDictionary<int, View>();

				// One view per extra page is requested. For example, 3 pages ask EmptyViews for 2
				// views, and its result is returned.
				return EmptyViews(_view,_legendPagesData.Pages.Count - 1, ref views);
			}
		}
	}
}
