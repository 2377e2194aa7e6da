/*
 * Drives dynamic legends that are stored as serialized data on Revit legend views: it lists every
 * legend view that carries a usable record, lets the user choose some in a grid dialog, and
 * rebuilds each chosen legend inside one outer transaction with a sub-transaction per legend.
 * Shared fields (the current view, document, loaded DynamicLegend record and the crash flags) are
 * reset before each legend and read back after Proceed, so a legend's steps must run in order
 * within one loop pass. When a rebuild fails, the failure is stamped onto the view's record and
 * the whole selection dialog is shown again. Helper methods read detail items, the start-block
 * selection and categories from the document, and find a sample element of a category across all
 * documents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Ac.ProgressBar;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.DynamicLegend.Serialization;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using View = Autodesk.Revit.DB.View;

// ReSharper disable StringLiteralTypo

namespace BrinoNo.Revit.DynamicLegend
{
    public partial class Legend
    {
        /// <summary>
        /// Legend record currently being worked on; Update sets it to null before each selected
        /// view and relies on GetData to load it again, so its value only belongs to the view in
        /// _view.
        /// </summary>
        public Serialization.DynamicLegend DynamicLegend;
        /// <summary>
        /// Document and UI document are taken from the active UI document on every pass of Update,
        /// so they follow whichever document is active when the command runs.
        /// </summary>
        public Document DbDocument;
        public UIDocument UiDocument;
        private UIApplication _uiApp;
        /// <summary>
        /// View whose legend is being rebuilt; the failure and success records are serialized back
        /// onto this view.
        /// </summary>
        private View _view;
        private CreateLegendForm _form;
        /// <summary>
        /// Prefix matched with StringUtils.CompareByLeft against annotation family names in
        /// SetLegendBlockSelectedElements.
        /// </summary>
        private string _legendFamilyNameShort;
        /// <summary>
        /// Prefix matched with StringUtils.CompareByLeft against detail-item family names in
        /// GetDetailItems.
        /// </summary>
        private string _legendDetailItemName;
        private int _legendBlockSelectedElementsTagsCount;
        private LegendPagesData _legendPagesData;
        private LegendPagesDataExtractionType _legendPagesDataExtractionType;
        private bool _autoUpdate;
        /// <summary>
        /// Cleared before each legend in Update and written into the view's record with status "F"
        /// when that legend's rebuild is flagged as crashed.
        /// </summary>
        private string _proceedCrashedMessage;

        /// <summary>
        ///     دکمه «شروع» در فرم ایجاد دستی لجند
        /// </summary>
        private void vzStarted(object sender, EventArgs e)
        {
            // جستجوی النها
            if (sender is CreateLegendForm form)
            { SortedDictionary<int, View> allViews = null;
                // Both are filled by CheckElements4RowArray through ref; allViews maps an index to
                // each view that still exists for this legend.
                int maxindex = -1;
                // On a failed check the dialog closes with Cancel and the page list is left
                // untouched.
                if (CheckElements4RowArray(ref allViews, ref maxindex))
                {                    var missingViews = new List<string>();                    var missingIndexes = new List<int>();;
                    // The counter starts at 1 and is raised before each test, so the first page is
                    // recorded as 2, the second as 3, and so on.
                    var i = 1;
                    foreach (Page page in DynamicLegend.Pages)
                    {
                        var exists = false;
                        i++;
                        // A page is kept when its stored view UniqueId matches any view found by
                        // the check; the scan stops at the first match.
                        foreach (KeyValuePair<int, View> pair in allViews)
                        {
                            if (page.ViewUid == pair.Value.UniqueId)
                            {
                                exists = true;
                                break;
                            }
                        }

                        if (exists)
                        { continue;
                        }                        missingIndexes.Add(i);
                        missingViews.Add(page.ViewUid);
                    }

                    // Pages are removed in a second pass because removing from DynamicLegend.Pages
                    // inside the foreach over it would break that enumeration; the break after
                    // Remove avoids the same problem and removes only one page per missing UID, so
                    // a UID listed twice removes two pages.
                    foreach (string item in missingViews)
                    {
                        foreach (Page page in DynamicLegend.Pages)
                        {
                            if (item == page.ViewUid)
                            {
                                DynamicLegend.Pages.Remove(page);
                                break;
                            }
                        }
                    }

                    // OK tells the caller the page list now holds only pages whose views exist.
                    form.DialogResult = DialogResult.OK;
                }
                else
                {
                    form.DialogResult = DialogResult.Cancel;
                }

                // The form is closed on both the OK and the Cancel path.
                form.Close();
            }
        }

        /// <summary>
        ///     به‌روز‌کردن همه لجندهای موجود
        /// </summary>
        public void Update(UIApplication uiApp, string legendFamilyNameShort, string legendDetailItemName)
        {
            bool updateAgain;
            // Each pass rebuilds the candidate list from scratch, so legends stamped as failed in
            // a previous pass show up again with their new status.
            do
            {
            // Cleared at the top so only a crash during this pass triggers another pass.
            updateAgain = false;
            GC.Collect();
            Progress.Show(Localization.GetString("commandLegendUpdate"), true);
            Progress.SetStatus(Localization.GetString("messageReadingProject"));
            _uiApp = uiApp;
            DbDocument = _uiApp.ActiveUIDocument.Document;
            UiDocument = _uiApp.ActiveUIDocument;
            _legendFamilyNameShort = legendFamilyNameShort;
            _legendDetailItemName = legendDetailItemName;

            List<LegendViewData> legendViews = new List<LegendViewData>();
            // همه نماهای کارگاهی که راهنما هستند
            FilteredElementCollector collector = new FilteredElementCollector(DbDocument).OfCategory(BuiltInCategory.OST_Views);

            // Walks every element in the Views category and keeps only views of the Legend type.
            foreach (var tuple in collector
                .Cast<View>()
                .Where(v => v.ViewType == ViewType.Legend)
                .Select(v => new { view = v }))
            {
                View v = tuple.view;
                // Init returns null for a legend view that has no stored record; such views are
                // skipped.
                Serialization.DynamicLegend dlData = Serialization.DynamicLegend.Init(v, false);
                if (dlData == null) continue;
                // Records that carry PageData are skipped, and only records with a row selection
                // and a non-empty rows block are offered to the user.
                if (dlData.PageData != null) continue;
                if (dlData.Rows == null) continue;
                if (dlData.Rows.SelectedUID == null) continue;
                if (dlData.RowsBlock == null) continue;
                if (dlData.RowsBlock.UIDs == null) continue;
                if ( dlData.RowsBlock.UIDs.Count == 0) continue;
                legendViews.Add( new LegendViewData( dlData, v));
            }

            // With no usable legend the progress window is hidden before the message so the
            // message is not left behind it.
            if (legendViews.Count == 0)
            {
                Progress.Hide();
                UtilitiesDynamicLegend.ShowMessage("message019"); // در این پروژه لجندی وجود ندارد
                return;
            }

            // ساختن دیتاتیبل و نمایش فرم
            GC.Collect();
            var dataTable = new System.Data.DataTable();
            // The record and the view are stored as objects in hidden columns so each selected
            // grid row can hand them back to the update loop.
            dataTable.Columns.Add("DynamicLegend", typeof(Serialization.DynamicLegend));
            dataTable.Columns.Add("View", typeof(View));
            dataTable.Columns.Add("Select", typeof(bool));
            dataTable.Columns.Add("ViewName");
            dataTable.Columns.Add("Pages", typeof(int));
            dataTable.Columns.Add("LastAutoUpdate");

            foreach (LegendViewData legendViewData in legendViews)
            {
                DataRow dataRow = dataTable.NewRow();
                dataRow["DynamicLegend"] = legendViewData.DynamicLegend;
                dataRow["View"] = legendViewData.View;
                dataRow["ViewName"] = ((View)legendViewData.View).Name;
                // The count shown is the extra pages plus the legend view itself; a record with 2
                // pages shows 3.
                dataRow["Pages"] = legendViewData.DynamicLegend.Pages.Count + 1;
                dataTable.Rows.Add(dataRow);
            }
            GC.Collect();

            var caption = Localization.GetString("globalCaptionSelectViews");
            var header1 = Localization.GetString("columnHeaderLegendName"); // نام راهنما
            var header2 = Localization.GetString("columnHeaderSelect"); // انتخاب
            var header3 = Localization.GetString("columnHeaderLegendsLast");
            var header4 = Localization.GetString("columnHeaderLegendsFound");
            var header5 = Localization.GetString("columnHeaderLastAutoUpdate");
            
            // Six column widths and six headers are passed in column order; the two object columns
            // get a width of 10 and use their raw names as headers.
            FormShowData formShowData = new FormShowData(dataTable.DefaultView, caption, DataGridViewSelectionMode.RowHeaderSelect, new Boolean[] { false, false, true, true }, new[] { 10, 10, 50, 200, 75, 200 }, new[] { "DynamicLegend", "View", header2, header1, header3, header5 });
            formShowData.ShowDataAfterShown += this.UpdateLegend_FormShowData;
            formShowData.ShowDataCellDoubleClick += this.ShowData_CellDoubleClick;

            Progress.Hide();
            Progress.Hide();
            formShowData.ShowDialog();
            if (formShowData.DialogResult == DialogResult.OK)
            {
                try
                {
                    // ، ابتدا لجندهایی که باید تولید شوند لیست می‌شوند
                    List<DataGridViewRow> selectedRows = GetSelectedRows(formShowData.dataGrid);
                    if (selectedRows.Count > 0)
                    {
                        Progress.Show(false);
                        Progress.SetStatus(Localization.GetString("messageUpdatingLegend"));
                        Progress.ProgressInit(selectedRows.Count);
                        // One outer transaction covers the whole batch, and each legend runs in
                        // its own SubTransaction so a failing legend can be rolled back without
                        // undoing the others.
                        _transaction = new Transaction(uiApp.ActiveUIDocument.Document);
                        _transaction.Start(Localization.GetString("commandLegendUpdate"));

                        foreach (DataGridViewRow row in selectedRows)
                        {
                            SubTransaction subTransaction = null;
                            try
                            {
                                // Rows whose View cell does not hold a View are skipped without
                                // touching the progress counter.
                                _view = row.Cells["View"].Value as View; // شیء نما

                                if (_view != null)
                                {
                                    // The record stored in the grid row, not the one GetData
                                    // loads, is used to set up the preselected family data
                                    // extraction.
                                    SetPreselectedFamiliesDataExtraction(row.Cells["DynamicLegend"].Value as Serialization.DynamicLegend);
                                   
                                    Progress.SetComment(_view.Name);
                                    _form = null;
                                    DynamicLegend = null;
                                    // Element collections are emptied so elements gathered for the
                                    // previous legend do not carry over into this one.
                                    _allElements = new List<ElementInfoCS>();
                                    _selectedElements = new HashSet<ElementInfoCS>();

                                    System.GC.Collect();
                                    // ایجاد لجند می‌تواند باعث بوجود آمدن مشکل شود
                                    // ، به همین علت با هر بار فراخوانی از یک تراکنش استفاده می‌شود
                                    _proceedCrashed = false;
                                    _proceedEmptyElements = false;
                                    _proceedCrashedMessage = null;
                                    subTransaction = new SubTransaction(DbDocument);
                                    subTransaction.Start();
                                    // When GetData fails, the sub-transaction is rolled back and
                                    // the loop moves on without advancing the progress bar.
                                    if (!GetData())
                                    {
                                        subTransaction.RollBack();
                                        continue;
                                    }

                                    if (DynamicLegend != null && DynamicLegend.Pages != null)
                                    {
                                        // Looks for a page of this legend whose view is the active
                                        // view, matched by view name; only the first such page is
                                        // handled.
                                        foreach (Page page in DynamicLegend.Pages)
                                        {
                                            try
                                            {
                                                if (CollectorUtils.GetElement(DbDocument, page.ViewUid) is View view && view.GetViewName() == DbDocument.ActiveView.GetViewName())
                                                {
                                                    // The open sub-transaction and outer transaction are
                                                    // committed before the active view is switched, so
                                                    // everything done so far in the batch is kept even
                                                    // if a later legend fails.
                                                    if (_transaction != null && _transaction.GetStatus() == TransactionStatus.Started)
                                                    {
                                                        if (subTransaction.GetStatus() == TransactionStatus.Started)
                                                        {
                                                            subTransaction.Commit();
                                                        }
                                                        _transaction.Commit();
                                                    }
                                                    try
                                                    {
                                                        // Any error while switching to the legend view is
                                                        // swallowed and the rebuild goes on with the active
                                                        // view unchanged.
                                                        uiApp.ActiveUIDocument.ActiveView = _view;
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // A new outer transaction and sub-transaction are
                                                    // opened so the rest of this loop pass still has
                                                    // transactions to commit or roll back.
                                                    _transaction = new Transaction(uiApp.ActiveUIDocument.Document);
                                                    _transaction.Start(Localization.GetString("commandLegendUpdate"));
                                                    subTransaction = new SubTransaction(DbDocument);
                                                    subTransaction.Start();
                                                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(uiApp.ActiveUIDocument.Document); // اینجا رفرش لازم است
                                                    break;
                                                }
                                            }
                                            catch
                                            {
                                                // ignored
                                            }
                                        }
                                    }
                                    // Proceed does the actual rebuild for _view; the trailing true
                                    // and false arguments are passed unchanged for every legend in
                                    // this loop.
                                    Proceed(null, null, null, DataExtractionType.Undefined, true, false);

                                    if (_proceedCrashed)
                                    {
                                        updateAgain = true;
                                        // The partial rebuild is rolled back first, and the record
                                        // is then read again from the view in a separate
                                        // sub-transaction, so the failure stamp is written on top
                                        // of the record as it was before the rebuild.
                                        subTransaction.RollBack();
                                        DbDocument.Regenerate();
                                        SubTransaction newSubTransaction = new SubTransaction(DbDocument);
                                        newSubTransaction.Start();
                                        try
                                        {
                                            Serialization.DynamicLegend dl = Serialization.DynamicLegend.Init(_view, false);
                                            if (dl != null)
                                            {
                                                // "F" marks a failed update, and the message
                                                // captured from the crash is stored with it.
                                                dl.RefreshLastUpdate("F", _proceedCrashedMessage);
                                                dl.Serialize(_view);
                                            }
                                            newSubTransaction.Commit();
                                            DbDocument.Regenerate();
                                        }
                                        catch
                                        {
                                            // If stamping the failure throws, the new
                                            // sub-transaction is rolled back so the outer
                                            // transaction is not left with an open child.
                                            if (newSubTransaction != null && newSubTransaction.GetStatus() == TransactionStatus.Started)
                                            {
                                                newSubTransaction.RollBack();
                                            }
                                        }
                                    }
                                    else if (_proceedEmptyElements)
                                    {
                                        // When no elements were found, the rebuild is kept but the
                                        // record is not serialized, so its last update status
                                        // stays as it was.
                                        subTransaction.Commit();
                                        DbDocument.Regenerate();
                                    }
                                    else
                                    {
                                        // "S" marks a successful update with the localized success
                                        // caption, and the record is serialized onto the view
                                        // before the sub-transaction is committed.
                                        DynamicLegend.RefreshLastUpdate("S", Localization.GetString("globalCaptionSuccess"));
                                        DynamicLegend.Serialize(_view);
                                        subTransaction.Commit();
                                        DbDocument.Regenerate();
                                    }

                                    Progress.ProgressNext();
                                    _form = null;
                                    DynamicLegend = null;
                                    System.GC.Collect();
                                    // Commits a sub-transaction that is still open at this point;
                                    // after the crash branch it has already been rolled back, so
                                    // nothing happens.
                                    if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        subTransaction.Commit();
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // An exception anywhere in one legend's rebuild discards only that
                                // legend's sub-transaction, and the loop carries on with the next
                                // row.
                                if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                                {
                                    subTransaction.RollBack();
                                }
                            }
                        }

                        // One regeneration after the batch, then the outer transaction is
                        // committed if it is still open.
                        DbDocument.Regenerate();

                        if (_transaction != null && _transaction.GetStatus() == TransactionStatus.Started)
                        {
                            _transaction.Commit();
                        }
                    }
                }
                catch (Exception)
                {
                    // An exception outside the per-row handler rolls back the whole outer
                    // transaction, including every legend already committed into it.
                    if (_transaction != null && _transaction.GetStatus() == TransactionStatus.Started)
                    {
                        _transaction.RollBack();
                    }
                }
            }

            // The progress window is hidden on each pass before the loop decides whether to show
            // the selection dialog again.
            Progress.Hide();
            } while (updateAgain); // در صورت بروز خطا در ایجاد لجند، فرم انتخاب دوباره نمایش داده می‌شود
        }

        public void RegenerateView(SubTransaction subTransaction)
        {
            // The sub-transaction passed in must already be started; it is committed before the
            // document is regenerated and the active view redrawn.
            subTransaction.Commit();
            DbDocument.Regenerate();
            UiDocument.RefreshActiveView();
        }

        /// <summary>
        /// پیدا کردن اجزای لجند جهت ارائه فهرست در فرم برای کاربر
        /// </summary>
        /// <param name="section">سکشن استارت بلاک</param>
        public List<Element> GetDetailItems( DynamicLegendSection section)
        {
            try
            {
                // Turns the stored UIDs of a section into elements, keeping only detail-component
                // family instances whose family name passes CompareByLeft against
                // _legendDetailItemName.
                List<Element> elements = new List<Element>();
                // The Detail Components category is looked up once, and each element's category id
                // is compared with it as an integer.
                int catId = DbDocument.Settings.Categories[BuiltInCategory.OST_DetailComponents].Id.IntegerValue;
                foreach (string uid in section.UIDs)
                {
                    Element element = CollectorUtils.GetElement(DbDocument, uid);
                    // UIDs that no longer resolve, elements without a category and elements that
                    // are not family instances are skipped.
                    if (element != null && element.Category != null && element.Category.Id.IntegerValue == catId && element is FamilyInstance)
                    {
                        Parameter p1 = ParameterUtilsAc.GetParameter(element, BuiltInParameter.ELEM_TYPE_PARAM);
                        if (p1 != null)
                        {
                            // The family name is read from the instance's type element through its
                            // type parameter; a missing or non-string family name parameter drops
                            // the element.
                            Element typeElement = CollectorUtils.GetElement(DbDocument, p1.AsElementId());
                            Parameter p2 = ParameterUtilsAc.GetParameter(typeElement, BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                            if ( p2 != null && p2.StorageType == StorageType.String && StringUtils.CompareByLeft(p2.AsString(), _legendDetailItemName))
                                elements.Add(element);
                        }
                    }
                }

                return elements;
            }
            catch
            {
                // Any exception returns null instead of the list, so callers must tell a null
                // result apart from an empty list of matches.
                return null;
            }
        }

        /// <summary>
        /// حالت پایه‌ای استارت بلاک را تشکیل می‌دهد
        /// </summary>
        public bool SetLegendBlockSelectedElements()
        {
            // Rebuilds _legendBlockSelectedElements, either from the stored start block or from
            // the user's current selection; only the selection path is checked for content.
            try
            {
                // انتخاب عناصری که برای استخراج داده‌ها به کار می‌روند
                _legendBlockSelectedElements = new HashSet<Element>();
                // When the record already has column UIDs, the start block's stored UIDs are
                // loaded back; elements that no longer resolve are added as null.
                if ( DynamicLegend.Columns.UIDs.Count > 0)
                {
                    foreach (string uid in DynamicLegend.StartBlock.UIDs)
                    {
                        Element element = CollectorUtils.GetElement(DbDocument, uid);
                        _legendBlockSelectedElements.Add(element);
                    }
                }
                else
                {
                    var elementsTemp = SelectionUtils.GetSelectionElements( UiDocument);
                    // The start block is replaced before validation, so even a selection that
                    // fails the checks below leaves the record with the new, possibly empty, start
                    // block.
                    DynamicLegend.StartBlock = new DynamicLegendSection( true);
                    foreach (Element element in elementsTemp)
                    {
                        _legendBlockSelectedElements.Add( element);
                        DynamicLegend.StartBlock.AddUid( element.UniqueId);
                    }

                    // An empty selection shows message008 and returns false.
                    if (_legendBlockSelectedElements.Count == 0)
                    {
                        UtilitiesDynamicLegend.ShowMessage("message008"); // هیچ عنوانی انتخاب نشده است
                        return false;
                    }

                    // بررسی تعداد تگ‌هایی که با عنوان انتخاب شده مطابقت دارند
                    if (_legendBlockSelectedElements.Select(item => new {item, ann = item as AnnotationSymbol})
                        .Select(a => new {a, familyName = a.ann == null ? "" : ((FamilyInstance) a.ann).Symbol.Family.Name})
                        .Select(a => new {a, found = StringUtils.CompareByLeft(a.familyName, _legendFamilyNameShort)})
                        .Where(a => a.found)
                        .Select(a => new {familyName = a.a.familyName, AnnotationSymbol = a.a.a.ann}).Count() == 0)
                    {
                        // The message is shown with the family name prefix that was looked for.
                        UtilitiesDynamicLegend.ShowMessage("message018", _legendFamilyNameShort); // در مجموعه انتخابی نماد ( برچسب) وجود ندارد
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                // Any exception during either path returns false, the same result as a failed
                // check.
                return false;
            }
        }

        /// <summary>
        /// گرفتن دسته‌بندی‌ها
        /// </summary>
        public DataTable GetCategories()
        {
            // A record without a Categories list yields null instead of an empty table.
            if ( DynamicLegend.Categories == null) return null;
            HashSet<int> legendCategoryIds = GetAllLegendCategories( DbDocument);
            HashSet<int> existingCategoryIds = new HashSet<int>();
            // Ids of the categories already saved in the record are collected into a set and
            // passed to GetAllCategories.
            if (DynamicLegend != null && DynamicLegend.Categories != null && DynamicLegend.Categories.Count > 0)
            {
                foreach (CategoryDL categoryDL in DynamicLegend.Categories)
                {
                    existingCategoryIds.Add(categoryDL.Id);
                }
            }
            // این قسمت مجموعه دسته‌بندی‌هایی را ارائه می‌کند که باید در لجند گنجانده شود
            var allCategories = CollectorUtils.GetAllCategories(existingCategoryIds, DbDocument, false);

            // Each category returned by GetAllCategories becomes one row with its integer id and
            // display name.
            DataTable categoryTable = new DataTable("Categories");
            categoryTable.Columns.Add("Id", typeof( int));
            categoryTable.Columns.Add("Name");

            foreach (Category category in allCategories.Values)
            {
                categoryTable.Rows.Add(new object[]{ category.Id.IntegerValue, category.Name});
            }

            return categoryTable;
        }

        /// <summary>
        /// گرفتن دسته‌هایی که در مورد بازسازی لجند، نمایش داده می‌شوند
        /// </summary>
        /// <param name="DbDocument"></param>
        public static HashSet<int> GetAllLegendCategories(Document DbDocument)
        {
            // Builds a fixed set of model categories by integer id; categories the document does
            // not return are left out, and a document with no categories yields an empty set.
            HashSet<int> result = new HashSet<int>();
            Categories allCategroies = DbDocument.Settings.Categories;
            if ( allCategroies != null && allCategroies.Size > 0)
            {
                Category cat = null;
                // Each built-in category is read through the document's category settings, and its
                // id is added only when a category comes back.
                cat = allCategroies[BuiltInCategory.OST_DuctTerminal];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_CableTrayFitting];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Casework];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Columns];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_CommunicationDevices];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_ConduitFitting];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_DataDevices];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Doors];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_DuctAccessory];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_DuctFitting];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_ElectricalEquipment];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_ElectricalFixtures];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Entourage];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_FireAlarmDevices];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Furniture];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_FurnitureSystems];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_GenericModel];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_LightingDevices];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_LightingFixtures];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Mass];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_MechanicalEquipment];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_NurseCallDevices];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Parking];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_PipeAccessory];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_PipeFitting];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Planting];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_PlumbingFixtures];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_SecurityDevices];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Site];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_SpecialityEquipment];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Sprinklers];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_StructuralColumns];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_StructConnections];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_StructuralFoundation];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_StructuralFraming];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_StructuralStiffener];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_TelephoneDevices];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Windows];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Ceilings];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Floors];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Roofs];
                if (cat != null) result.Add(cat.Id.IntegerValue);
                cat = allCategroies[BuiltInCategory.OST_Walls];
                if (cat != null) result.Add(cat.Id.IntegerValue);
            }

            // Because the result is a set, the same id is held only once even if two built-in
            // entries return the same category.
            return result;
        }

        /// <summary>
        /// پیدا کردن نخستین عنصر پشتیبانی‌شده از یک دسته در همه اسناد
        /// </summary>
        /// <param name="CategoryId">شماره شناسه دسته</param>
        public Element GetCategoryElement( int CategoryId)
        {
            // The integer id is mapped to a built-in category and used as a category filter on
            // every document returned by DocumentUtils.GetAllDocuments.
            BuiltInCategory catbic = CollectorUtils.GetBuiltInCategory(CategoryId);
            ElementCategoryFilter catFilter = new ElementCategoryFilter(catbic);
            List<Document> allDocuments = DocumentUtils.GetAllDocuments(DbDocument);
            foreach (Document document in allDocuments)
            {
                // The collector has no instance or type filter, so element types in the category
                // are tested as well as placed instances.
                FilteredElementCollector cl = new FilteredElementCollector(document);
                System.Collections.IEnumerator enumerator = cl.WherePasses(catFilter).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // Returns the first element that IsTypeSupported accepts; documents are
                    // searched in the order GetAllDocuments gives them.
                    if (this.IsTypeSupported(enumerator.Current as Element))
                    {
                        return enumerator.Current as Element;
                    }
                }
            }

            // Null means no supported element of that category exists in any of the documents
            // searched.
            return null;
        }
    }
}
