using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Common.Selection;
using BrinoNo.Revit.SmartSheets.Classes;
using Ac.AppApi;
using Ac.Dal;
using Ac.Mui;
using Ac.RevitEnvironment;
using BrinoNo.Global;
using BrinoNo.Utilities;
using BrinoNo.ElementUtils;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;
using Rectangle = System.Drawing.Rectangle;

namespace BrinoNo.Revit.SmartSheets.Forms
{
    public class ElementBrowserSS : ElementBrowser
    {
        #region InitializeComponent
        private ToolTip toolTipCreateNewSheets;
        private ToolTip toolTipDuplicateSheet;
        private ToolTip toolTipRenameByView;
        private ToolTip toolTipUpdateSheetsScaleParameters;
        private TableLayoutPanel tableLayoutPanelSheetsManagment;
        private TableLayoutPanel tableLayoutPanelSheetName;
        private TableLayoutPanel tableLayoutPanelManage;
        private TableLayoutPanel tableLayoutPanelManageScale;
        private GroupBox groupBoxManageScale;
        private GroupBox groupBoxManageSheets;
        private GroupBox groupBoxSelectedSheet;
        private Label labelSheetName;
        private Button buttonUpdateSheetsScaleParameters;
        private Button buttonRenameByView;
        private Button buttonCreateNewSheets;
        private Button buttonDuplicateSheet;

        private void SetGridContext()
        {
            // Get row values
            HashSet<ElementInfoCS> infos = GetSelectedElementInfoCSs();


            if (infos.Count == 1)
            {
                EnableButton(true, ref buttonCreateNewSheets);
                EnableButton(true, ref buttonDuplicateSheet);
                labelSheetName.Text = infos.ElementAt(0).Element.GetParameterValueString(BuiltInParameter.SHEET_NAME);
            }
            else
            {
                EnableButton(false, ref buttonCreateNewSheets);
                EnableButton(false, ref buttonDuplicateSheet);
                labelSheetName.Text = "";
            }

            EnableButton(false, ref buttonUpdateSheetsScaleParameters);
            List<DataGridViewColumn> selectedColumns = GetSelectedColumns();
            if (selectedColumns.Count == 1)
            {
                if (GetSelectedColumns()[0].ReadOnly == false)
                {
                    bool enable = true;
                    string parameterName = selectedColumns[0].Name;
                    foreach (ElementInfoCS item in infos)
                    {
                        if (!enable) { break; }
                        enable = false;
                        try
                        {
                            Parameter p = item.Element.GetParameter(parameterName);
                            if (p != null)
                            {
                                if (p.StorageType == StorageType.String)
                                {
                                    if (!p.IsReadOnly)
                                    {
                                        enable = true;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (enable)
                    {
                        EnableButton(true, ref buttonUpdateSheetsScaleParameters);
                    }
                }
            }

            
            List<ElementInfoCS> elementInfoCSs = infos.ToList();
            if (elementInfoCSs.Count == 1)
            {
                if (elementInfoCSs[0].Element is ViewSheet sheet)
                {
                    var views = SheetManager.GetViewsOnSheet(sheet);
                    foreach (var item in views)
                    {
                        if (item.AssociatedAssemblyInstanceId.IntegerValue != ElementId.InvalidElementId.IntegerValue)
                        {
                            EnableButton(false, ref buttonDuplicateSheet);
                            break;
                        }
                    }
                }
            }
        }
        private void buttonRenameByView_Click(object sender, EventArgs e)
        {
            var errors = new List<string>();
            var infos = GetSelectedElementInfoCSList();
            var successfullyChangedSheets = new List<ViewSheet>();
            if (infos != null && infos.Count>0)
            {
                foreach (var EI in infos)
                {
                    try
                    {
                        if (EI.Element is ViewSheet vSheet)
                        {
                            var vs = SheetManager.GetViewsOnSheet(vSheet);
                            if (vs != null && vs.Count > 0)
                            {
                                if (vs.Count == 1)
                                {
                                    try
                                    {
                                        foreach (var v in vs)
                                        {
                                            string new_sheet_name = string.Empty;
                                            if (IsViewSetAsTitleOnSheet(v))
                                            {
                                                new_sheet_name = v.GetParameterValueString(BuiltInParameter.VIEW_DESCRIPTION);
                                            }
                                            string vName = v.Name;
                                            if (!string.IsNullOrWhiteSpace(new_sheet_name))
                                            {
                                                vName = new_sheet_name;
                                            }
                                            if (!StringUtils.CheckForValidName(vName))
                                            {
                                                errors.Add(string.Format(Localization.GetString("messageSheetNameRenameInvalidSymbols"), vSheet.Name, vName));
                                            }
                                            else
                                            {
                                                vSheet.Name = vName;
                                                successfullyChangedSheets.Add(vSheet);
                                            }
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        errors.Add(string.Format(Localization.GetString("messageSheetNameRenameError"), vSheet.Name, ex.Message));
                                    }

                                }
                                else if (vs.Count > 1)
                                {
                                    try
                                    {
                                        string new_sheet_name = string.Empty;
                                        View mainview = null;
                                        if (vs.Any(v => IsViewSetAsTitleOnSheet(v)))
                                        {
                                            var ts = vs.Where(v => v != null && !string.IsNullOrWhiteSpace(v.Name) && IsViewSetAsTitleOnSheet(v) && StringUtils.CheckForValidName(v.Name)).Select(v => v);
                                            if (ts != null && ts.Count() > 0)
                                            {
                                                mainview = ts.Where(x => !string.IsNullOrWhiteSpace(x.GetParameterValueString(BuiltInParameter.VIEW_DESCRIPTION))).Select(x => x).FirstOrDefault();
                                                if (mainview != null)
                                                {
                                                    new_sheet_name = mainview.GetParameterValueString(BuiltInParameter.VIEW_DESCRIPTION);
                                                }
                                            }
                                        }
                                        if (mainview == null || string.IsNullOrWhiteSpace(new_sheet_name))
                                        {
                                            mainview = vs.Where(v => v != null && !string.IsNullOrWhiteSpace(v.Name) && IsMainView(v) && StringUtils.CheckForValidName(v.Name)).Select(v => v).FirstOrDefault();
                                            if (mainview != null && vs.Count > 1)
                                            {
                                                ResetOtherViewMainViewParameterIfNeeded(vs, mainview);
                                            }
                                        }
                                        if (mainview == null)
                                        {
                                            var ts = vs.Where(v => v != null && !string.IsNullOrWhiteSpace(v.Name) && StringUtils.CheckForValidName(v.Name)).Select(v => v);
                                            if (ts != null && ts.Count() > 0)
                                            {
                                                mainview = ts.OrderBy(x => x.Name, new Utilities.Comparers.AlphanumComparatorIvariantCultureInfo<string>()).FirstOrDefault();
                                            }                                            
                                        }
                                        if (mainview != null)
                                        {
                                            var vName = mainview.Name;
                                            if (!string.IsNullOrWhiteSpace(new_sheet_name))
                                            {
                                                vName = new_sheet_name;
                                            }
                                            if (!StringUtils.CheckForValidName(vName))
                                            {
                                                errors.Add(string.Format(Localization.GetString("messageSheetNameRenameInvalidSymbols"), vSheet.Name, vName)); 
                                            }
                                            else
                                            {
                                                vSheet.Name = vName;
                                                successfullyChangedSheets.Add(vSheet);
                                            }
                                        }
                                        else
                                        {
                                            errors.Add(string.Format(Localization.GetString("messageSheetDoesNotContainAnyValidViewName"), vSheet.Name));
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        errors.Add(string.Format(Localization.GetString("messageSheetNameRenameError"), vSheet.Name, ex.Message));
                                    }
                                }
                            }
                            else
                            {
                                errors.Add(string.Format(Localization.GetString("messageSheetDoesNotContainAnyView"), vSheet.Name));
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            if (errors != null && errors.Count > 0)
            {
                Logger.Init(false, false, false);
                foreach (var err in errors)
                { 
                    if (!string.IsNullOrWhiteSpace(err))
                    {
                        Logger.WriteLine(err);
                    }
                }
                Logger.Show(true);
                Logger.Dispose();
            }
            if (successfullyChangedSheets.Count > 0)
            {
                var form = FindForm() as FormManageSheeets;
                if (form != null)
                {
                    form.ExitCode = FormExitCodes.ReloadForm;
                    form.Close();
                }
            }
        }
        public static bool IsViewSetAsTitleOnSheet(View v)
        {
            bool ret = false;
            try
            {
                Parameter p = v.GetParameter(GlobalConstantsSS.ParameterName_Title_on_Sheet);
                if (p!=null && p.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                {
                    int result = p.AsInteger();
                    if (result == 1)
                    {
                        ret = true;
                    }
                }
            }
            catch
            {

            }
            return ret;
        }
        public static bool IsMainView(View v)
        {
            bool ret = false;
            try
            {
                Parameter p = v.GetParameter(GlobalConstantsSS.ParameterName_MainView);
                if (p != null && p.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                {
                    int result = p.AsInteger();
                    if (result == 1)
                    {
                        ret = true;
                    }
                }
            }
            catch
            {

            }
            return ret;
        }
        private static void ResetOtherViewMainViewParameterIfNeeded(List<View> vs, View mainView)
        {
            foreach (var v in vs)
            {
                if (v.Id.IntegerValue != mainView.Id.IntegerValue)
                {
                    Parameter mainViewPar = v.GetParameter(GlobalConstantsSS.ParameterName_MainView);
                    if (mainViewPar != null && mainViewPar.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                    {
                        int result = mainViewPar.AsInteger();
                        if (result == 1)
                        {
                            mainViewPar.SetParameterValue(0); //reset parameter value in view to false
                        }
                    }
                }
            }
        }

        private void buttonUpdateSheetsScaleParameters_Click(object sender, EventArgs e)
        {
            List<DataGridViewColumn> selectedColumns = GetSelectedColumns();
            if (selectedColumns.Count == 1)
            {
                string ScaleName = selectedColumns[0].Name;
                List<DataGridViewRow> rows = GetSelectedRows();
                foreach (DataGridViewRow row in rows)
                {
                    UpdateScaleParameters(row, ScaleName);
                }
            }
        }

        private static void UpdateScaleParameters(DataGridViewRow row, string ScaleName)
        {
            string sValues = "";
            ElementInfoCS EI = row.Cells[GlobalConstantsSS.ColumnName_ZALTEZAElementHid].Value as ElementInfoCS;
            var vSheet = EI.Element as ViewSheet;
            var scales = ViewUtils.GetViewsOnSheet(vSheet).Cast<View>().Where(view => view.Scale > 1).OrderByDescending(view => view.Scale).Select(view => view.Scale).Distinct();
            foreach (var scale in scales)
            {
                string s1 = GetScaleString(scale);
                if (!string.IsNullOrEmpty(sValues)) { sValues += ", "; }
                sValues += s1;
            }
            row.Cells[ScaleName].Value = sValues;
        }
        private static void UpdateScaleParameters(ViewSheet sheetObject, string ScaleName)
        {
            string sValues = "";
            var scales = ViewUtils.GetViewsOnSheet(sheetObject).Cast<View>().Where(view => view.Scale > 1).OrderByDescending(view => view.Scale).Select(view => view.Scale).Distinct();
            foreach (var scale in scales)
            {
                string s1 = GetScaleString(scale);
                if (!string.IsNullOrEmpty(sValues)) { sValues += ", "; }
                sValues += s1;
            }
            var p = sheetObject.GetParameter(ScaleName);
            p.Set(sValues);
        }
        private static string GetScaleString(int scale)
        {
            return ("1:" + scale.ToString());
        }
        private void buttonCreateNewSheets_Click(object sender, EventArgs e)
        {
            CreateSheets(SheetManager.SheetsCreationMode.AllViews);
        }
        private void miCreateSheetsByLevels_Click(object sender, EventArgs e)
        {
            CreateSheets(SheetManager.SheetsCreationMode.LevelPlans);
        }
        private void buttonDuplicateSheet_Click(object sender, EventArgs e)
        {
            CreateSheets(SheetManager.SheetsCreationMode.BuildingViews);
        }
        private void CreateSheets(SheetManager.SheetsCreationMode mode)
        {
            Logger.Init(false, false,false);
            SheetManager.Silent = true;
            SheetManager.Logging = true;
            DialogResult result = System.Windows.Forms.DialogResult.Cancel;
            if (mode == SheetManager.SheetsCreationMode.AllViews)
            {
                result = SheetManager.CreateNewSheets(this);
            }
            else
            {
                result = SheetManager.CreateSheets(mode, this);
            }
            if (result == DialogResult.OK)
            {
                Logger.Show(true);
                Logger.Dispose();                
                SheetManager.Silent = false;
                SheetManager.Logging = false;
                uiApp.ActiveUIDocument.Document.Regenerate();
                var form = FindForm() as FormManageSheeets;
                if (form != null)
                {
                    form.ExitCode = FormExitCodes.ReloadForm;
                    form.Close();
                }                
            }
            else
            {
                Logger.Dispose();
                SheetManager.Silent = false;
                SheetManager.Logging = false;
            }
        }


        public void AddGridMenuItems()
        {
            this.tableLayoutPanelSheetsManagment = new TableLayoutPanel();
            this.tableLayoutPanelSheetName = new TableLayoutPanel();
            this.tableLayoutPanelManageScale = new TableLayoutPanel();
            this.tableLayoutPanelManage = new TableLayoutPanel();
            this.groupBoxSelectedSheet = new GroupBox();
            this.groupBoxManageSheets = new GroupBox();
            this.groupBoxManageScale = new GroupBox();
            this.labelSheetName = new Label();
            this.buttonRenameByView = new Button();
            this.buttonUpdateSheetsScaleParameters = new Button();
            this.buttonCreateNewSheets = new Button();
            this.buttonDuplicateSheet = new Button();
            this.labelSheetName = new Label();
            this.toolTipCreateNewSheets = new System.Windows.Forms.ToolTip();
            this.toolTipDuplicateSheet = new System.Windows.Forms.ToolTip();
            this.toolTipRenameByView = new System.Windows.Forms.ToolTip();
            this.toolTipUpdateSheetsScaleParameters = new System.Windows.Forms.ToolTip();
            this.tableLayoutPanelSheetsManagment.SuspendLayout();
            this.tableLayoutPanelSheetName.SuspendLayout();
            this.tableLayoutPanelManageScale.SuspendLayout();
            this.tableLayoutPanelManage.SuspendLayout();
            this.groupBoxSelectedSheet.SuspendLayout();
            this.groupBoxManageSheets.SuspendLayout();
            this.groupBoxManageScale.SuspendLayout();
            // 
            // tableLayoutPanelSheetsManagment
            // 
            this.tableLayoutPanelSheetsManagment.AutoSize = true;
            this.tableLayoutPanelSheetsManagment.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelSheetsManagment.ColumnCount = 1;
            this.tableLayoutPanelSheetsManagment.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelSheetsManagment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSheetsManagment.Controls.Add(this.groupBoxSelectedSheet, 0, 0);
            this.tableLayoutPanelSheetsManagment.Controls.Add(this.groupBoxManageSheets, 0, 1);
            this.tableLayoutPanelSheetsManagment.Controls.Add(this.groupBoxManageScale, 0, 2);
            this.tableLayoutPanelSheetsManagment.Location = new System.Drawing.Point(138, 192);
            this.tableLayoutPanelSheetsManagment.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.tableLayoutPanelSheetsManagment.Name = "tableLayoutPanelSheetsManagment";
            this.tableLayoutPanelSheetsManagment.Size = new System.Drawing.Size(226, 175);
            this.tableLayoutPanelSheetsManagment.RowCount = 4;
            this.tableLayoutPanelSheetsManagment.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSheetsManagment.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSheetsManagment.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSheetsManagment.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));

            this.tableLayoutPanelSheetsManagment.TabIndex = 0;
            // 
            // groupBoxSelectedSheet
            // 
            this.groupBoxSelectedSheet.AutoSize = true;
            this.groupBoxSelectedSheet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxSelectedSheet.Controls.Add(this.tableLayoutPanelSheetName);
            this.groupBoxSelectedSheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxSelectedSheet.Location = new System.Drawing.Point(3, 0);
            this.groupBoxSelectedSheet.Margin = new Padding(3, 0, 3, 3);
            this.groupBoxSelectedSheet.Name = "groupBoxSelectedSheet";
            this.groupBoxSelectedSheet.Size = new System.Drawing.Size(487, 35);
            this.groupBoxSelectedSheet.TabIndex = 2;
            this.groupBoxSelectedSheet.TabStop = false;
            this.groupBoxSelectedSheet.Text = Localization.GetString("groupBoxSelectedSheet");
            // 
            // tableLayoutPanelSheetName
            // 
            this.tableLayoutPanelSheetName.AutoSize = true;
            this.tableLayoutPanelSheetName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelSheetName.ColumnCount = 1;
            this.tableLayoutPanelSheetName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSheetName.Controls.Add(this.labelSheetName, 0, 0);
            this.tableLayoutPanelSheetName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSheetName.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanelSheetName.Margin = new Padding(0, 3, 0, 3);
            this.tableLayoutPanelSheetName.Name = "tableLayoutPanelSheetName";
            this.tableLayoutPanelSheetName.RowCount = 1;
            this.tableLayoutPanelSheetName.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSheetName.Size = new System.Drawing.Size(481, 16);
            this.tableLayoutPanelSheetName.TabIndex = 0;
            // 
            // labelSheetName
            // 
            this.labelSheetName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.labelSheetName.AutoSize = true;
            this.labelSheetName.Location = new System.Drawing.Point(3, 0);
            this.labelSheetName.Margin = new Padding(3, 0, 3, 3);
            this.labelSheetName.Name = "labelSheetName";
            this.labelSheetName.Size = new System.Drawing.Size(475, 13);
            this.labelSheetName.TabIndex = 0;
            this.labelSheetName.Text = "";
            // 
            // groupBoxManageSheets
            // 
            this.groupBoxManageSheets.AutoSize = true;
            this.groupBoxManageSheets.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxManageSheets.Controls.Add(this.tableLayoutPanelManage);
            this.groupBoxManageSheets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxManageSheets.Location = new System.Drawing.Point(3, 95);
            this.groupBoxManageSheets.Margin = new Padding(3, 0, 3, 3);
            this.groupBoxManageSheets.Name = "groupBoxManageSheets";
            this.groupBoxManageSheets.Size = new System.Drawing.Size(220, 77);
            this.groupBoxManageSheets.TabIndex = 1;
            this.groupBoxManageSheets.TabStop = false;
            this.groupBoxManageSheets.Text = Localization.GetString("FormCreateSheeets");
            // 
            // tableLayoutPanelManage
            // 
            this.tableLayoutPanelManage.AutoSize = true;
            this.tableLayoutPanelManage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelManage.ColumnCount = 1;
            this.tableLayoutPanelManage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelManage.Controls.Add(this.buttonCreateNewSheets, 0, 0);
            this.tableLayoutPanelManage.Controls.Add(this.buttonDuplicateSheet, 0, 1);
            this.tableLayoutPanelManage.Controls.Add(this.buttonRenameByView, 0, 2);
            this.tableLayoutPanelManage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelManage.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanelManage.Name = "tableLayoutPanelPlace";
            this.tableLayoutPanelManage.Size = new System.Drawing.Size(214, 58);
            this.tableLayoutPanelManage.RowCount = 3;
            this.tableLayoutPanelManage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelManage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelManage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelManage.TabIndex = 2;
            // 
            // buttonCreateNewSheets
            // 
            this.buttonCreateNewSheets.AutoSize = true;
            this.buttonCreateNewSheets.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCreateNewSheets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonCreateNewSheets.Location = new System.Drawing.Point(3, 32);
            this.buttonCreateNewSheets.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonCreateNewSheets.Name = "buttonCreateNewSheets";
            this.buttonCreateNewSheets.Size = new System.Drawing.Size(208, 23);
            this.buttonCreateNewSheets.TabIndex = 1;
            this.buttonCreateNewSheets.Text = Localization.GetString("miCreateNewSheets");
            this.buttonCreateNewSheets.UseVisualStyleBackColor = true;
            this.buttonCreateNewSheets.Click += new System.EventHandler(this.buttonCreateNewSheets_Click);

            // 
            // buttonDuplicateSheet
            // 
            this.buttonDuplicateSheet.AutoSize = true;
            this.buttonDuplicateSheet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDuplicateSheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonDuplicateSheet.Location = new System.Drawing.Point(3, 3);
            this.buttonDuplicateSheet.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonDuplicateSheet.Name = "buttonDuplicateSheet";
            this.buttonDuplicateSheet.Size = new System.Drawing.Size(208, 23);
            this.buttonDuplicateSheet.TabIndex = 0;
            this.buttonDuplicateSheet.Text = Localization.GetString("miDuplicateSheet");
            this.buttonDuplicateSheet.UseVisualStyleBackColor = true;
            this.buttonDuplicateSheet.Click += new System.EventHandler(this.buttonDuplicateSheet_Click);
            // 
            // buttonRenameByView
            // 
            this.buttonRenameByView.AutoSize = true;
            this.buttonRenameByView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonRenameByView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonRenameByView.Location = new System.Drawing.Point(3, 32);
            this.buttonRenameByView.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonRenameByView.Name = "buttonRenameByView";
            this.buttonRenameByView.Size = new System.Drawing.Size(208, 23);
            this.buttonRenameByView.TabIndex = 1;
            this.buttonRenameByView.Text = Localization.GetString("miRenameByView");
            this.buttonRenameByView.UseVisualStyleBackColor = true;
            this.buttonRenameByView.Click += new System.EventHandler(this.buttonRenameByView_Click);
            // 
            // groupBoxManageScale
            // 
            this.groupBoxManageScale.AutoSize = true;
            this.groupBoxManageScale.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxManageScale.Controls.Add(this.tableLayoutPanelManageScale);
            this.groupBoxManageScale.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxManageScale.Location = new System.Drawing.Point(3, 3);
            this.groupBoxManageScale.Margin = new Padding(3, 12, 3, 3);
            this.groupBoxManageScale.Name = "groupBoxManageScale";
            this.groupBoxManageScale.Size = new System.Drawing.Size(220, 77);
            this.groupBoxManageScale.TabIndex = 0;
            this.groupBoxManageScale.TabStop = false;
            this.groupBoxManageScale.Text = Localization.GetString("groupBoxManageScale");
            // 
            // tableLayoutPanelManageScale
            // 
            this.tableLayoutPanelManageScale.AutoSize = true;
            this.tableLayoutPanelManageScale.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelManageScale.ColumnCount = 1;
            this.tableLayoutPanelManageScale.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelManageScale.Controls.Add(this.buttonUpdateSheetsScaleParameters, 0, 0);
            this.tableLayoutPanelManageScale.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelManageScale.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanelManageScale.Name = "tableLayoutPanelReplace";
            this.tableLayoutPanelManageScale.Size = new System.Drawing.Size(214, 58);
            this.tableLayoutPanelManageScale.RowCount = 1;
            this.tableLayoutPanelManageScale.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelManageScale.TabIndex = 2;
            // 
            // buttonUpdateSheetsScaleParameters
            // 
            this.buttonUpdateSheetsScaleParameters.AutoSize = true;
            this.buttonUpdateSheetsScaleParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonUpdateSheetsScaleParameters.Dock = DockStyle.Fill;
            this.buttonUpdateSheetsScaleParameters.Location = new System.Drawing.Point(3, 3);
            this.buttonUpdateSheetsScaleParameters.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonUpdateSheetsScaleParameters.Name = "buttonUpdateSheetsScaleParameters";
            this.buttonUpdateSheetsScaleParameters.Size = new System.Drawing.Size(208, 23);
            this.buttonUpdateSheetsScaleParameters.TabIndex = 0;
            this.buttonUpdateSheetsScaleParameters.Text = Localization.GetString("miUpdateSheetsScaleParameters");
            this.buttonUpdateSheetsScaleParameters.UseVisualStyleBackColor = true;
            this.buttonUpdateSheetsScaleParameters.Click += new System.EventHandler(this.buttonUpdateSheetsScaleParameters_Click);
            // 
            // toolTipCreateNewSheets
            // 
            this.toolTipCreateNewSheets.AutomaticDelay = 200;
            this.toolTipCreateNewSheets.AutoPopDelay = 10000;
            this.toolTipCreateNewSheets.InitialDelay = 200;
            this.toolTipCreateNewSheets.ReshowDelay = 40;
            this.toolTipCreateNewSheets.ToolTipIcon = ToolTipIcon.Info;
            // 
            // toolTipDuplicateSheet
            // 
            this.toolTipDuplicateSheet.AutomaticDelay = 200;
            this.toolTipDuplicateSheet.AutoPopDelay = 10000;
            this.toolTipDuplicateSheet.InitialDelay = 200;
            this.toolTipDuplicateSheet.ReshowDelay = 40;
            this.toolTipDuplicateSheet.ToolTipIcon = ToolTipIcon.Info;
            // 
            // toolTipRenameByView
            // 
            this.toolTipRenameByView.AutomaticDelay = 200;
            this.toolTipRenameByView.AutoPopDelay = 10000;
            this.toolTipRenameByView.InitialDelay = 200;
            this.toolTipRenameByView.ReshowDelay = 40;
            this.toolTipRenameByView.ToolTipIcon = ToolTipIcon.Info;
            // 
            // toolTipUpdateSheetsScaleParameters
            // 
            this.toolTipUpdateSheetsScaleParameters.AutomaticDelay = 200;
            this.toolTipUpdateSheetsScaleParameters.AutoPopDelay = 10000;
            this.toolTipUpdateSheetsScaleParameters.InitialDelay = 200;
            this.toolTipUpdateSheetsScaleParameters.ReshowDelay = 40;
            this.toolTipUpdateSheetsScaleParameters.ToolTipIcon = ToolTipIcon.Info;
            this.tableLayoutPanelSheetsManagment.ResumeLayout(false);
            this.tableLayoutPanelSheetsManagment.PerformLayout();
            this.tableLayoutPanelSheetName.ResumeLayout(false);
            this.tableLayoutPanelSheetName.PerformLayout();
            this.groupBoxSelectedSheet.ResumeLayout(false);
            this.groupBoxSelectedSheet.PerformLayout();
            this.groupBoxManageSheets.ResumeLayout(false);
            this.groupBoxManageSheets.PerformLayout();
            this.tableLayoutPanelManage.ResumeLayout(false);
            this.tableLayoutPanelManage.PerformLayout();
            this.groupBoxManageScale.ResumeLayout(false);
            this.groupBoxManageScale.PerformLayout();
            this.tableLayoutPanelManageScale.ResumeLayout(false);
            this.tableLayoutPanelManageScale.PerformLayout();            
            bidBrowser.tableLayoutPanelGrid.Controls.Add(this.tableLayoutPanelSheetsManagment, 1, 0);

            toolTipCreateNewSheets.ToolTipTitle = Localization.GetString("miCreateNewSheets");
            toolTipCreateNewSheets.SetToolTip(this.buttonCreateNewSheets, Localization.GetString("toolTipDescriptionCreateNewSheets"));

            toolTipDuplicateSheet.ToolTipTitle = Localization.GetString("miDuplicateSheet");
            toolTipDuplicateSheet.SetToolTip(this.buttonDuplicateSheet, Localization.GetString("toolTipDescriptionDuplicateSheet"));

            toolTipRenameByView.ToolTipTitle = Localization.GetString("miRenameByViewToolTipTitle");
            toolTipRenameByView.SetToolTip(this.buttonRenameByView, Localization.GetString("toolTipDescriptionRenameByView"));

            toolTipUpdateSheetsScaleParameters.ToolTipTitle = Localization.GetString("miUpdateSheetsScaleParameters");
            toolTipUpdateSheetsScaleParameters.SetToolTip(this.buttonUpdateSheetsScaleParameters, Localization.GetString("toolTipDescriptionUpdateSheetsScaleParameters"));

            this.buttonCreateNewSheets.FlatStyle = FlatStyle.Flat;
            this.buttonCreateNewSheets.ForeColor = System.Drawing.Color.White;
            this.buttonDuplicateSheet.FlatStyle = FlatStyle.Flat;
            this.buttonDuplicateSheet.ForeColor = System.Drawing.Color.White;
            this.buttonRenameByView.FlatStyle = FlatStyle.Flat;
            this.buttonRenameByView.ForeColor = System.Drawing.Color.White;
            this.buttonUpdateSheetsScaleParameters.FlatStyle = FlatStyle.Flat;
            this.buttonUpdateSheetsScaleParameters.ForeColor = System.Drawing.Color.White;

            CreateBlueAndGreenBitmapsForButtons(this.buttonCreateNewSheets.Width, this.buttonCreateNewSheets.Height);
            if (_bmpDisabled != null)
            {
                if (_bmpGreen != null && _bmpGreenHover != null)
                {
                    this.buttonCreateNewSheets.BackgroundImage = _bmpGreen;
                    this.buttonCreateNewSheets.Tag = _bmpGreen;
                    this.buttonCreateNewSheets.MouseHover += new System.EventHandler(this.buttonCreateNewSheets_MouseHover);
                    this.buttonCreateNewSheets.MouseLeave += new System.EventHandler(this.buttonCreateNewSheets_MouseLeave);
                }
                if (_bmpBlue != null && _bmpBlueHover != null)
                {
                    this.buttonDuplicateSheet.BackgroundImage = _bmpBlue;
                    this.buttonDuplicateSheet.Tag = _bmpBlue;
                    this.buttonUpdateSheetsScaleParameters.BackgroundImage = _bmpBlue;
                    this.buttonUpdateSheetsScaleParameters.Tag = _bmpBlue;
                    this.buttonDuplicateSheet.MouseHover += new System.EventHandler(this.buttonDuplicateSheet_MouseHover);
                    this.buttonDuplicateSheet.MouseLeave += new System.EventHandler(this.buttonDuplicateSheet_MouseLeave);
                    this.buttonUpdateSheetsScaleParameters.MouseHover += new System.EventHandler(this.buttonUpdateSheetsScaleParameters_MouseHover);
                    this.buttonUpdateSheetsScaleParameters.MouseLeave += new System.EventHandler(this.buttonUpdateSheetsScaleParameters_MouseLeave);
                }
                if (_bmpOrange != null && _bmpOrangeHover != null)
                {
                    this.buttonRenameByView.BackgroundImage = _bmpOrange;
                    this.buttonRenameByView.Tag = _bmpOrange;
                    this.buttonRenameByView.MouseHover += new System.EventHandler(this.buttonRenameByView_MouseHover);
                    this.buttonRenameByView.MouseLeave += new System.EventHandler(this.buttonRenameByView_MouseLeave);
                }                
            }

            bidBrowser.dataGridView.SelectionChanged += new System.EventHandler(dataGridView_SelectionChanged);
        }

        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            SetGridContext();
        }

        private Bitmap _bmpGreen = null;
        private Bitmap _bmpGreenHover = null;
        private Bitmap _bmpBlue = null;
        private Bitmap _bmpBlueHover = null;
        private Bitmap _bmpOrange = null;
        private Bitmap _bmpOrangeHover = null;
        private Bitmap _bmpDisabled = null;
        private void CreateBlueAndGreenBitmapsForButtons(int width, int height)
        {
            try
            {
                _bmpGreen = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(_bmpGreen))
                {
                    Rectangle rect = new Rectangle(0, 0, _bmpGreen.Width, _bmpGreen.Height);
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, System.Drawing.Color.FromArgb(0, 180, 0), System.Drawing.Color.FromArgb(0, 80, 0), LinearGradientMode.Vertical))
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
                _bmpGreenHover = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(_bmpGreenHover))
                {
                    Rectangle rect = new Rectangle(0, 0, _bmpGreenHover.Width, _bmpGreenHover.Height);
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, System.Drawing.Color.FromArgb(0, 200, 0), System.Drawing.Color.FromArgb(0, 100, 0), LinearGradientMode.Vertical))
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
                _bmpBlue = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(_bmpBlue))
                {
                    Rectangle rect = new Rectangle(0, 0, _bmpBlue.Width, _bmpBlue.Height);
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, System.Drawing.Color.FromArgb(40, 140, 240), System.Drawing.Color.FromArgb(5, 40, 75), LinearGradientMode.Vertical))
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
                _bmpBlueHover = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(_bmpBlueHover))
                {
                    Rectangle rect = new Rectangle(0, 0, _bmpBlueHover.Width, _bmpBlueHover.Height);
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, System.Drawing.Color.FromArgb(60, 160, 250), System.Drawing.Color.FromArgb(25, 60, 95), LinearGradientMode.Vertical))
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
                _bmpOrange = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(_bmpOrange))
                {
                    Rectangle rect = new Rectangle(0, 0, _bmpOrange.Width, _bmpOrange.Height);
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, System.Drawing.Color.FromArgb(254, 140, 40), System.Drawing.Color.FromArgb(220, 100, 1), LinearGradientMode.Vertical))
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
                _bmpOrangeHover = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(_bmpOrangeHover))
                {
                    Rectangle rect = new Rectangle(0, 0, _bmpOrangeHover.Width, _bmpOrangeHover.Height);
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, System.Drawing.Color.FromArgb(254, 150, 70), System.Drawing.Color.FromArgb(254, 130, 30), LinearGradientMode.Vertical))
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
                _bmpDisabled = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(_bmpDisabled))
                {
                    Rectangle rect = new Rectangle(0, 0, _bmpDisabled.Width, _bmpDisabled.Height);
                    using (LinearGradientBrush brush = new LinearGradientBrush(rect, System.Drawing.Color.FromArgb(224, 224, 224), System.Drawing.Color.FromArgb(224, 224, 224), LinearGradientMode.Vertical))
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
            }
            catch
            {
                _bmpBlue = null;
                _bmpBlueHover = null;
                _bmpGreen = null;
                _bmpGreenHover = null;
                _bmpDisabled = null;
            }
        }

        private void EnableButton(bool enable, ref Button button)
        {
            if (_bmpDisabled != null)
            {
                if (button != null)
                {
                    button.Enabled = enable;
                    if (button.Tag != null)
                    {
                        if (enable)
                        {
                            Bitmap bmp = button.Tag as Bitmap;
                            if (bmp != null)
                            {
                                button.BackgroundImage = bmp;
                                button.ForeColor = System.Drawing.Color.White;
                            }
                        }
                        else
                        {
                            button.BackgroundImage = _bmpDisabled;
                            button.ForeColor = System.Drawing.Color.FromArgb(195, 195, 195);
                        }
                    }
                }
            }
        }

        private void buttonCreateNewSheets_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (buttonCreateNewSheets.Enabled)
                {
                    buttonCreateNewSheets.BackgroundImage = _bmpGreenHover;
                }
            }
            catch { }
        }
        private void buttonCreateNewSheets_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (buttonCreateNewSheets.Enabled)
                {
                    buttonCreateNewSheets.BackgroundImage = _bmpGreen;
                }
            }
            catch { }
        }
        private void buttonDuplicateSheet_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (buttonDuplicateSheet.Enabled)
                {
                    buttonDuplicateSheet.BackgroundImage = _bmpBlueHover;
                }
            }
            catch { }
        }
        private void buttonDuplicateSheet_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (buttonDuplicateSheet.Enabled)
                {
                    buttonDuplicateSheet.BackgroundImage = _bmpBlue;
                }
            }
            catch { }
        }
        private void buttonRenameByView_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (buttonRenameByView.Enabled)
                {
                    buttonRenameByView.BackgroundImage = _bmpOrangeHover;
                }
            }
            catch { }
        }
        private void buttonRenameByView_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (buttonRenameByView.Enabled)
                {
                    buttonRenameByView.BackgroundImage = _bmpOrange;
                }
            }
            catch { }
        }

        private void buttonUpdateSheetsScaleParameters_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (buttonUpdateSheetsScaleParameters.Enabled)
                {
                    buttonUpdateSheetsScaleParameters.BackgroundImage = _bmpBlueHover;
                }
            }
            catch { }
        }
        private void buttonUpdateSheetsScaleParameters_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (buttonUpdateSheetsScaleParameters.Enabled)
                {
                    buttonUpdateSheetsScaleParameters.BackgroundImage = _bmpBlue;
                }
            }
            catch { }
        }
        #endregion
    }
}
