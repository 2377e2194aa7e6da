/*
 * Lets a user pick a Revit parameter for a category from a modal grid, optionally creating a new
 * shared parameter on the spot, and supplies the parameter lists those pickers and other callers
 * need. Each picker scans the category's elements through a GetAllVisibleInstanceParameters
 * overload, which keeps the first visible parameter found under each name. It turns that
 * dictionary into a DataTable with an extra create-new row and shows it in FormShowData, whose
 * double-click is wired to confirm. Choosing the create-new row opens a second dialog for a name
 * and group, after which CreateNewSharedParamter builds a CategorySet and writes the definition to
 * either the file named by evbeVikSharedFile or the application's current shared parameter file,
 * as a configuration flag decides. Pickers return the chosen display name, or an empty string on
 * cancel, and two of them also report an internal name or a by-configuration flag through ref
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;


namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses
{
    /// <summary>
    /// Holds only static members. The static field evbeVikSharedFile is the only state shared
    /// across calls, and it is read whenever a new shared parameter is written. Each picker builds
    /// its own element scan, table and form per call, so nothing else carries over from one call to
    /// the next.
    /// </summary>
    public class InstaceTextParametersGetter
    {
        /// <summary>
        /// File name handed to SharedParameters.CreateSharedParametersNew by both
        /// CreateNewSharedParamter overloads in two cases: when the configuration flag read by
        /// IfToUseCurrentSharedFile is false, or when it is true but the application has no current
        /// shared parameter file set. It is public, static and not readonly, so a change made by
        /// any caller applies to every later creation.
        /// </summary>
        public static string evbeVikSharedFile = "T4R_SharedParameters.txt";

        /// <summary>
        /// Method getting parameter on basis of categori
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="category"></param>
        /// <param name="sharedParameterGroup"></param>
        /// <returns></returns>
        public static string GetTextParameter(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category category, string sharedParameterGroup = "SortMark",
            string formCaption = null, int formWidth = 0, int formHeight = 0, string msg = "")
        {
            // Placeholder for the ref argument of the fuller overload. The internal name it
            // receives is discarded, so callers of this overload get only the display name, or an
            // empty string on cancel.
            string interanlParamName = "";
            return GetTextParameter(doc, category, ref interanlParamName, sharedParameterGroup, formCaption, formWidth, formHeight, msg);
        }


        /// <summary>
        /// Method getting parameter on basis of category
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="category"></param>
        /// <param name="sharedParameterGroup"></param>
        /// <returns></returns>
        public static string GetTextParameter(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category category, ref string internalName, string sharedParameterGroup = "SortMark",
            string formCaption = null, int formWidth = 0, int formHeight = 0, string msg = "")
        {
            // The incoming sharedParameterGroup is replaced here on every call with the configured
            // component name. Neither the default "SortMark" nor any value a caller passes reaches
            // CreateSharedParameter.
            sharedParameterGroup = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();

            // Only writable, visible parameters whose data type equals the text spec are
            // collected, keyed by definition name. The first element that carries a name decides
            // which ParameterInfo is kept for it. This dictionary is reused below to resolve the
            // internal name of the pick.
            Dictionary<string, ParameterInfo> allParameters = GetAllVisibleInstanceParameters(doc, category, SpecTypeId.String.Text);

            // The table holds one row per collected parameter plus the localized
            // create-new-shared-parameter row. Only the "Parameter Name" column is filled, so
            // "ByConfiguration" stays DBNull in every row built here.
            DataTable table = PrepareDataTable(allParameters);

            string captionMsg = Localization.GetString("SelectParameterForm");
            string captionParameter = Localization.GetString("globalCaptionParameter");
            // The form gets the sorted DefaultView and full-row selection. Its flag array has
            // three elements, matching the three table columns. The name header carries the
            // localized label of the text spec in brackets.
            FormShowData f = new FormShowData(table.DefaultView, captionMsg, DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false, false }, new int[] { 300 }, new string[] { Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(SpecTypeId.String.Text) + "] ", captionParameter }, 0);
            // Double-clicking a cell runs FormShowData_CellDoubleClick, which sets the host form's
            // result to OK and closes it, so a double-click selects and confirms in one step.
            f.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            // With single selection, the loop below sees at most one selected row, and it returns
            // from inside the loop on the first row that does not throw.
            f.dataGrid.MultiSelect = false;
            // A caller-supplied message replaces the _msg text and switches
            // ShowSelectionExplanation off. With no message, the label is hidden instead.
            if (!string.IsNullOrWhiteSpace(msg))
            {
                f._msg.Text = msg;
                f.SetStatisticsEvent += Form_SetStatisticsEvent;
                f.ShowSelectionExplanation = false;
            }
            else
            {
                f._msg.Visible = false;
            }

            // An empty caption and zero or negative sizes leave the form's own title and
            // dimensions in place.
            if (!string.IsNullOrEmpty(formCaption))
            {
                f.Text = formCaption;
            }
            if (formWidth > 0)
            {
                f.Width = formWidth;
            }
            if (formHeight > 0)
            {
                f.Height = formHeight;
            }
            // Any result other than OK, such as closing the window, returns an empty string and
            // leaves internalName as the caller passed it.
            if (f.ShowDialog() == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection selectedRows = f.dataGrid.SelectedRows;
                foreach (DataGridViewRow row in selectedRows)
                {
                    try
                    {
                        // If cell access or conversion throws for a row, the empty catch skips
                        // that row. If no row succeeds, the method falls through to the final
                        // empty-string return, and internalName keeps the caller's value.
                        string pName = row.Cells["Parameter Name"].Value.ToString();
                        // Rows built by PrepareDataTable hold DBNull in "ByConfiguration". DBNull
                        // is not null but converts to an empty string, so the whitespace test
                        // fails and the displayed name is kept. A non-blank value in that cell
                        // replaces the name outright and also bypasses the create-new check.
                        if ((row.Cells["ByConfiguration"].Value != null) && (!string.IsNullOrWhiteSpace(row.Cells["ByConfiguration"].Value.ToString())))
                        {
                            pName = row.Cells["ByConfiguration"].Value.ToString();
                        }
                        else if (pName == Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            // Picking the localized create-new row opens the name-and-group
                            // dialog. That dialog returns an empty name when cancelled, and the
                            // empty name then flows through the lookup below, so both the result
                            // and internalName become empty.
                            pName = CreateSharedParameter(doc, category, SpecTypeId.String.Text, sharedParameterGroup);
                        }

                        // A parameter mapped to a Revit BuiltInParameter reports the enum name as
                        // internalName; for example, a ParameterInfo whose BuiltinParam is
                        // ALL_MODEL_MARK gives "ALL_MODEL_MARK". Names missing from the
                        // dictionary, such as a parameter just created, and entries whose
                        // BuiltinParam is INVALID use the display name itself.
                        if ((allParameters.ContainsKey(pName)) && (allParameters[pName].BuiltinParam != BuiltInParameter.INVALID))
                        {
                            internalName = allParameters[pName].BuiltinParam.ToString();
                        }
                        else
                        {
                            internalName = pName;
                        }
                        return pName;
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                return "";
            }
            // Reached only when the dialog returned OK but no selected row produced a result, for
            // example when nothing was selected.
            return "";
        }


        /// <summary>
        /// Method for creating shared parameter
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="parameterGroup"></param>
        public static string CreateSharedParameter(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category cat, ForgeTypeId paramType,
            string sharedParameterGroup = "SortMark")
        {
            // Offers the three groups from GetArchitecturalParametersGroup as label/ForgeTypeId
            // pairs. The combo box shows groupName and yields the group ForgeTypeId as
            // SelectedValue, which is cast back when the parameter is created.
            DataTable parameterGroupNames = GetParameterGroupNames(GetArchitecturalParametersGroup());

            FormGetValueComboBox frmGetValue = new FormGetValueComboBox(Localization.GetString("globalCaptionCreateSharedParameter"), typeof(string));
            // Sorting the view by label orders the choices by their localized text rather than by
            // list order.
            parameterGroupNames.DefaultView.Sort = "groupName";
            frmGetValue.comboBoxValues.DataSource = parameterGroupNames.DefaultView;
            frmGetValue.comboBoxValues.DisplayMember = "groupName";
            frmGetValue.comboBoxValues.ValueMember = "group";
            // Preselects IdentityData by matching the ForgeTypeId value against the "group"
            // column. The user may pick another group before confirming.
            frmGetValue.comboBoxValues.SelectedValue = GroupTypeId.IdentityData;
            frmGetValue.Width = 250;
            frmGetValue.labelValue.Text = Localization.GetString("globalCaptionSharedParameterName") + ":";
            // ForceTextNotNull is set here, in both GetParameter overloads and in
            // GetParameterForSortMark, but not in GetAllVisibleNotReadOnlyParameters or
            // GetParameterOnlyShared. The empty-name check below guards the creation call in every
            // case.
            frmGetValue.ForceTextNotNull = true;
            if (frmGetValue.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string parameterName = frmGetValue.ReturnValue;
                if (!string.IsNullOrEmpty(parameterName))
                {
                    // Uses the single-category overload of CreateNewSharedParamter, so cat,
                    // paramType, the chosen group and sharedParameterGroup define the new
                    // definition. The typed name is then returned to GetTextParameter as the
                    // chosen parameter.
                    CreateNewSharedParamter(doc, parameterName, (ForgeTypeId)frmGetValue.comboBoxValues.SelectedValue, sharedParameterGroup, paramType, cat);
                    return parameterName;
                }
                else { return ""; }
            }
            else { return ""; }
        }

        /// <summary>
        /// Has no body. GetTextParameter and GetParameterForSortMark attach it to the form's
        /// SetStatisticsEvent only when they show a caller message.
        /// </summary>
        private static void Form_SetStatisticsEvent(object sender, EventArgs e)
        {

        }


        public static string GetAllVisibleNotReadOnlyParameters(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category category, string sharedParameterGroup = "",
            ForgeTypeId parameterType = null, string caption = "")
        {
            // Text is the fallback spec, but here it only labels the name column and sets the type
            // of a shared parameter created from the create-new row. A blank sharedParameterGroup
            // falls back to the configured component name.
            if (parameterType == null)
                parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup))
            {
                sharedParameterGroup = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
            }
            // The untyped overload is used, so visible writable parameters of every data type are
            // listed, not only those matching parameterType.
            Dictionary<string, ParameterInfo> allParameters = GetAllVisibleInstanceParameters(doc, category);

            DataTable table = PrepareDataTable(allParameters);
            string captionMsg = string.Empty;
            if (string.IsNullOrWhiteSpace(caption))
            {
                captionMsg = Localization.GetString("SelectParameterForm");
            }
            else
            {
                captionMsg = caption;
            }
            string captionParameter = Localization.GetString("globalCaptionParameter");
            // The header appends parameterType.ToString() in brackets, which is the ForgeTypeId's
            // own string, not the localized spec label that GetTextParameter shows.
            FormShowData f = new FormShowData(table.DefaultView, captionMsg, DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300 }, new string[] { Localization.GetString("globalCaptionParameterName") + " [" + parameterType.ToString() + "]", captionParameter }, 0);
            f.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            f.dataGrid.MultiSelect = false;
            if (f.ShowDialog() == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection selectedRows = f.dataGrid.SelectedRows;
                foreach (DataGridViewRow row in selectedRows)
                {
                    try
                    {
                        // Only the create-new row opens the second dialog. Any other row returns
                        // its display name directly, with no internal-name lookup.
                        string pName = row.Cells["Parameter Name"].Value.ToString();
                        if (pName == Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            DataTable parameterGroupNames = GetParameterGroupNames(GetArchitecturalParametersGroup());

                            FormGetValueComboBox frmGetValue = new FormGetValueComboBox(Localization.GetString("globalCaptionCreateSharedParameter"), typeof(string));
                            parameterGroupNames.DefaultView.Sort = "groupName";
                            frmGetValue.comboBoxValues.DataSource = parameterGroupNames.DefaultView;
                            frmGetValue.comboBoxValues.DisplayMember = "groupName";
                            frmGetValue.comboBoxValues.ValueMember = "group";
                            frmGetValue.comboBoxValues.SelectedValue = GroupTypeId.IdentityData;
                            frmGetValue.Width = 250;
                            frmGetValue.labelValue.Text = Localization.GetString("globalCaptionSharedParameterName") + ":";
                            // Cancelling the naming dialog, or confirming an empty name, returns
                            // an empty string and creates nothing.
                            if (frmGetValue.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                pName = frmGetValue.ReturnValue;
                                if (!string.IsNullOrEmpty(pName))
                                {
                                    CreateNewSharedParamter(doc, pName, (ForgeTypeId)frmGetValue.comboBoxValues.SelectedValue, sharedParameterGroup, parameterType, category);
                                    return pName;
                                }
                                else
                                {
                                    return "";
                                }
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return pName;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                return "";
            }
            return "";
        }


        /// <summary>
        /// Gets parameter info -> returns null on cancel
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="category"></param>
        /// <param name="sharedParameterGroup"></param>
        /// <param name="parameterType"></param>
        /// <param name="caption"></param>
        /// <param name="formWidth"></param>
        /// <param name="formHeight"></param>
        /// <param name="topMost"></param>
        /// <param name="includeSearchForShared">if true, shared parameters of the category from the shared parameter file are added</param>
        /// <returns></returns>
        public static ParameterInfo GetParameterInfo(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category category, string sharedParameterGroup = "",
            ForgeTypeId parameterType = null, string caption = "", int formWidth = 0, int formHeight = 0, bool topMost = false, bool includeSearchForShared = false)
        {
            // parameterType defaults to text before both the picker and the rescan, so the two
            // scans apply the same data type filter.
            if (parameterType == null)
                parameterType = SpecTypeId.String.Text;
            ParameterInfo result = null;
            // The picker returns the chosen display name, or an empty string on cancel. A blank
            // result skips the lookup and leaves result null.
            string parameterName = GetParameter(doc, category, sharedParameterGroup, parameterType, caption, formWidth, formHeight, topMost, includeSearchForShared);
            if (!string.IsNullOrWhiteSpace(parameterName))
            {
                // Rescans with the same arguments the picker used, because GetParameter returns
                // only a name. A parameter just created through the create-new row is found only
                // if this scan or the shared parameter search now reports it; otherwise the method
                // returns null.
                Dictionary<string, ParameterInfo> allParameters = GetAllVisibleInstanceParameters(doc, category, parameterType, false, false, includeSearchForShared);
                if (allParameters.ContainsKey(parameterName))
                {
                    result = allParameters[parameterName];
                }
            }
            return result;
        }

        /// <summary>
        /// Method for getting parameter
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="category"></param>
        /// <param name="sharedParameterGroup"></param>
        /// <returns></returns>
        public static string GetParameter(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category category, string sharedParameterGroup = "",
            ForgeTypeId parameterType = null, string caption = "", int formWidth = 0, int formHeight = 0, bool topMost = false, bool includeSearchForShared = false)
        {
            // Text is the default spec. It filters the collected parameters by data type and
            // becomes the type of any shared parameter created from this picker.
            if (parameterType == null)
                parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup))
            {
                sharedParameterGroup = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
            }
            // onlyShared and notEnumerated are both false, so built-in and project parameters of
            // the requested data type are listed. includeSearchForShared adds entries from the
            // shared parameter search under names no element already supplied.
            Dictionary<string, ParameterInfo> allParameters = GetAllVisibleInstanceParameters(doc, category, parameterType, false, false, includeSearchForShared);

            DataTable table = PrepareDataTable(allParameters);
            string captionMsg;
            if (string.IsNullOrWhiteSpace(caption))
            {
                captionMsg = Localization.GetString("SelectParameterForm");
            }
            else
            {
                captionMsg = caption;
            }

            string captionParameter = Localization.GetString("globalCaptionParameter");
            FormShowData f = new FormShowData(table.DefaultView, captionMsg, DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300 }, new string[] { Localization.GetString("globalCaptionParameterName") + " [" + parameterType.ToString() + "]", captionParameter }, 0);
            f.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            f.dataGrid.MultiSelect = false;
            // Zero or negative sizes keep the form's own dimensions.
            if (formWidth > 0)
            {
                f.Width = formWidth;
            }
            if (formHeight > 0)
            {
                f.Height = formHeight;
            }
            // MultiSelect was set to false just above, so this branch runs on every call and the
            // _msg label is hidden.
            if (!f.dataGrid.MultiSelect)
            {
                f._msg.Visible = false;
            }
            // Only a true topMost changes the form; false leaves its default stacking setting
            // untouched.
            if (topMost)
            {
                f.TopMost = true;
            }
            if (f.ShowDialog() == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection selectedRows = f.dataGrid.SelectedRows;
                foreach (DataGridViewRow row in selectedRows)
                {
                    try
                    {
                        // Unlike GetTextParameter, the ByConfiguration cell is not read here, and
                        // only the display name is returned.
                        string pName = row.Cells["Parameter Name"].Value.ToString();
                        if (pName == Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            DataTable parameterGroupNames = GetParameterGroupNames(GetArchitecturalParametersGroup());

                            FormGetValueComboBox frmGetValue = new FormGetValueComboBox(Localization.GetString("globalCaptionCreateSharedParameter"), typeof(string));
                            parameterGroupNames.DefaultView.Sort = "groupName";
                            frmGetValue.comboBoxValues.DataSource = parameterGroupNames.DefaultView;
                            frmGetValue.comboBoxValues.DisplayMember = "groupName";
                            frmGetValue.comboBoxValues.ValueMember = "group";
                            frmGetValue.comboBoxValues.SelectedValue = GroupTypeId.IdentityData;
                            frmGetValue.Width = 250;
                            frmGetValue.labelValue.Text = Localization.GetString("globalCaptionSharedParameterName") + ":";
                            frmGetValue.ForceTextNotNull = true;
                            if (frmGetValue.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                pName = frmGetValue.ReturnValue;
                                if (!string.IsNullOrEmpty(pName))
                                {
                                    // The created parameter is bound to category alone. Its group
                                    // is the ForgeTypeId left selected in the combo box, which is
                                    // IdentityData unless the user changed it.
                                    CreateNewSharedParamter(doc, pName, (ForgeTypeId)frmGetValue.comboBoxValues.SelectedValue, sharedParameterGroup, parameterType, category);
                                    return pName;
                                }
                                else
                                {
                                    return "";
                                }
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            return pName;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                return "";
            }
            return "";
        }


        /// <summary>
        /// Method for getting parameter
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="category"></param>
        /// <param name="sharedParameterGroup"></param>
        /// <returns></returns>
        public static string GetParameter(Autodesk.Revit.DB.Document doc, List<Autodesk.Revit.DB.Category> categorys, string sharedParameterGroup = "",
            ForgeTypeId parameterType = null, string caption = "", int formWidth = 0, int formHeight = 0)
        {
            // Defaults match the single-category overload: text spec and the configured component
            // name as group.
            if (parameterType == null)
                parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup))
            {
                sharedParameterGroup = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
            }
            // Elements of every listed category are concatenated and scanned with the untyped list
            // overload. parameterType therefore affects only the header and the type of a created
            // parameter, not which rows appear.
            Dictionary<string, ParameterInfo> allParameters = GetAllVisibleInstanceParameters(doc, categorys);

            DataTable table = PrepareDataTable(allParameters);
            string captionMsg;
            if (string.IsNullOrWhiteSpace(caption))
            {
                captionMsg = Localization.GetString("SelectParameterForm");
            }
            else
            {
                captionMsg = caption;
            }

            string captionParameter = Localization.GetString("globalCaptionParameter");
            FormShowData f = new FormShowData(table.DefaultView, captionMsg, DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300 }, new string[] { Localization.GetString("globalCaptionParameterName") + " [" + parameterType.ToString() + "]", captionParameter }, 0);
            f.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            f.dataGrid.MultiSelect = false;
            if (formWidth > 0)
            {
                f.Width = formWidth;
            }
            if (formHeight > 0)
            {
                f.Height = formHeight;
            }
            if (!f.dataGrid.MultiSelect)
            {
                f._msg.Visible = false;
            }
            if (f.ShowDialog() == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection selectedRows = f.dataGrid.SelectedRows;
                foreach (DataGridViewRow row in selectedRows)
                {
                    try
                    {
                        string pName = row.Cells["Parameter Name"].Value.ToString();
                        if (pName == Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            DataTable parameterGroupNames = GetParameterGroupNames(GetArchitecturalParametersGroup());

                            FormGetValueComboBox frmGetValue = new FormGetValueComboBox(Localization.GetString("globalCaptionCreateSharedParameter"), typeof(string));
                            parameterGroupNames.DefaultView.Sort = "groupName";
                            frmGetValue.comboBoxValues.DataSource = parameterGroupNames.DefaultView;
                            frmGetValue.comboBoxValues.DisplayMember = "groupName";
                            frmGetValue.comboBoxValues.ValueMember = "group";
                            frmGetValue.comboBoxValues.SelectedValue = GroupTypeId.IdentityData;
                            frmGetValue.Width = 250;
                            frmGetValue.labelValue.Text = Localization.GetString("globalCaptionSharedParameterName") + ":";
                            frmGetValue.ForceTextNotNull = true;
                            if (frmGetValue.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                pName = frmGetValue.ReturnValue;
                                if (!string.IsNullOrEmpty(pName))
                                {
                                    // The list overload of CreateNewSharedParamter binds the new
                                    // parameter to each listed category that is non-null and
                                    // allows bound parameters.
                                    CreateNewSharedParamter(doc, pName, (ForgeTypeId)frmGetValue.comboBoxValues.SelectedValue, sharedParameterGroup, parameterType, categorys);
                                    return pName;
                                }
                                else { return ""; }
                            }
                            else { return ""; }
                        }
                        else
                        {
                            return pName;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                return "";
            }
            return "";
        }




        public static string GetParameterOnlyShared(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category category, string sharedParameterGroup = "",
            ForgeTypeId parameterType = null, string caption = "", bool onlyShared = false, string columnHeader = "")
        {
            if (parameterType == null)
                parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup))
            {
                sharedParameterGroup = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
            }
            // Passing true for onlyShared restricts the list to parameters whose IsShared is set.
            // Rows are still filtered by parameterType, visibility and write access, and the
            // create-new row is still appended.
            Dictionary<string, ParameterInfo> allParameters = GetAllVisibleInstanceParameters(doc, category, parameterType, true);

            DataTable table = PrepareDataTable(allParameters);
            string captionMsg;
            if (string.IsNullOrWhiteSpace(caption))
            {
                captionMsg = Localization.GetString("SelectParameterForm");
            }
            else
            {
                captionMsg = caption;
            }

            string captionParameter = Localization.GetString("globalCaptionParameter");
            // A blank columnHeader falls back to the localized name caption plus
            // parameterType.ToString() in brackets, matching the other pickers.
            if (string.IsNullOrWhiteSpace(columnHeader))
            {
                columnHeader = Localization.GetString("globalCaptionParameterName") + " [" + parameterType.ToString() + "]";
            }
            FormShowData f = new FormShowData(table.DefaultView, captionMsg, DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300 }, new string[] { columnHeader, captionParameter }, 0);
            f.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            f.dataGrid.MultiSelect = false;
            if (f.ShowDialog() == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection selectedRows = f.dataGrid.SelectedRows;
                foreach (DataGridViewRow row in selectedRows)
                {
                    try
                    {
                        string pName = row.Cells["Parameter Name"].Value.ToString();
                        if (pName == Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            DataTable parameterGroupNames = GetParameterGroupNames(GetArchitecturalParametersGroup());

                            FormGetValueComboBox frmGetValue = new FormGetValueComboBox(Localization.GetString("globalCaptionCreateSharedParameter"), typeof(string));
                            parameterGroupNames.DefaultView.Sort = "groupName";
                            frmGetValue.comboBoxValues.DataSource = parameterGroupNames.DefaultView;
                            frmGetValue.comboBoxValues.DisplayMember = "groupName";
                            frmGetValue.comboBoxValues.ValueMember = "group";
                            frmGetValue.comboBoxValues.SelectedValue = GroupTypeId.IdentityData;
                            // This naming dialog is wider, 300 instead of 250, and does not set
                            // ForceTextNotNull. The empty-name check below still prevents creating
                            // a nameless parameter.
                            frmGetValue.Width = 300;
                            frmGetValue.labelValue.Text = Localization.GetString("globalCaptionSharedParameterName") + ":";
                            if (frmGetValue.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                pName = frmGetValue.ReturnValue;
                                if (!string.IsNullOrEmpty(pName))
                                {
                                    CreateNewSharedParamter(doc, pName, (ForgeTypeId)frmGetValue.comboBoxValues.SelectedValue, sharedParameterGroup, parameterType, category);
                                    return pName;
                                }
                                else { return ""; }
                            }
                            else { return ""; }
                        }
                        else
                        {
                            return pName;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                return "";
            }
            return "";
        }


        /// <summary>
        /// Shared handler for every picker's ShowDataCellDoubleClick. It expects sender to be the
        /// grid itself, finds the host form, and sets its DialogResult to OK before closing it.
        /// ShowDialog then returns OK, and with full-row selection the double-clicked row is the
        /// selected one.
        /// </summary>
        public static void FormShowData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dv = sender as DataGridView;
            dv.FindForm().DialogResult = DialogResult.OK;
            dv.FindForm().Close();
        }


        /// <summary>
        /// Method for creating new parameter
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="isType"></param>
        /// <param name="sharedParameterGroup"></param>
        private static void CreateNewSharedParamter(Autodesk.Revit.DB.Document doc, string parameterName,
            ForgeTypeId parameterGroup, string sharedParameterGroup = "SortMark", ForgeTypeId parameterType = null
            , Autodesk.Revit.DB.Category defaultCategory = null)
        {
            // Text is the fallback spec when no parameterType is given.
            if (parameterType == null)
                parameterType = SpecTypeId.String.Text;
            Autodesk.Revit.DB.Categories categories = doc.Settings.Categories;

            CategorySet catSet = new CategorySet();
            // With no category given, the set is filled from every BuiltInCategory that the
            // document's settings return and that allows bound parameters. get_Item can throw or
            // return null for enum values the document does not have; both cases are skipped, so
            // one bad value does not stop the loop.
            if (defaultCategory == null)
            {
                foreach (BuiltInCategory item in Enum.GetValues(typeof(BuiltInCategory)))
                {
                    try
                    {
                        Category c = categories.get_Item(item);
                        if (c != null)
                        {
                            if (c.AllowsBoundParameters)
                            {
                                catSet.Insert(c);
                            }
                        }

                    }
                    catch { }
                }
            }
            else
            {
                // A given category is inserted as is, without the AllowsBoundParameters check that
                // the list overload applies.
                catSet.Insert(defaultCategory);

            }
            // Builds a one-entry dictionary keyed by the parameter name, in the form
            // SharedParameters.CreateSharedParametersNew receives. The Definition bundles the
            // name, spec, category set and group with two fixed flags.
            Dictionary<string, SharedParameters.Definition> toCreateGroupedParams0 = new Dictionary<string, SharedParameters.Definition>();
            toCreateGroupedParams0[parameterName] = new SharedParameters.Definition(parameterName, parameterType, catSet, parameterGroup, true, false);
            // Chooses the target file. With the configuration flag false, the fixed file in
            // evbeVikSharedFile is used. With the flag true, the application's current
            // SharedParametersFilename is used, unless it is blank, in which case the fixed file
            // is used again. Example: flag "true" with no current file gives evbeVikSharedFile.
            if (!IfToUseCurrentSharedFile())
            {
                SharedParameters.CreateSharedParametersNew(doc, evbeVikSharedFile, sharedParameterGroup, toCreateGroupedParams0, false, true, false, false
                    , false, false);
            }
            else
            {
                string currentSharedFile = doc.Application.SharedParametersFilename;
                if (string.IsNullOrWhiteSpace(currentSharedFile))
                {
                    SharedParameters.CreateSharedParametersNew(doc, evbeVikSharedFile, sharedParameterGroup, toCreateGroupedParams0, false, true, false, false
                        , false, false);
                }
                else
                {
                    // Writing to the current file puts the true flag in the seventh argument
                    // instead of the sixth. The fixed-file and current-file calls therefore differ
                    // in those two flags as well as in the file name.
                    SharedParameters.CreateSharedParametersNew(doc, currentSharedFile, sharedParameterGroup, toCreateGroupedParams0, false, false, true, false
                        , false, false);

                }

            }


        }

        /// <summary>
        /// Reads the UseCurrentSharedFile setting with "false" as its default. bool.Parse accepts
        /// only true or false, case-insensitively and with surrounding whitespace. A value such as
        /// "yes" or "1" throws, as does null, and both are caught and treated as false.
        /// </summary>
        private static bool IfToUseCurrentSharedFile()
        {
            bool useCurrent;
            try
            {
                useCurrent = bool.Parse(BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetValue("BrinoNo.Revit.Extentions.UseCurrentSharedFile", "false"));
            }
            catch
            {
                useCurrent = false;
            }
            return useCurrent;
        }

        /// <summary>
        /// Method for creating new parameter
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="isType"></param>
        /// <param name="sharedParameterGroup"></param>
        private static void CreateNewSharedParamter(Autodesk.Revit.DB.Document doc, string parameterName,
            ForgeTypeId parameterGroup, string sharedParameterGroup = "SortMark", ForgeTypeId parameterType = null
            , List<Autodesk.Revit.DB.Category> defaultCategorys = null)
        {
            if (parameterType == null)
                parameterType = SpecTypeId.String.Text;
            // Follows the same steps as the single-category overload; only the way the category
            // set is filled differs.
            Autodesk.Revit.DB.Categories categories = doc.Settings.Categories;
            CategorySet catSet = new CategorySet();
            // Only a null list triggers the all-categories fallback. An empty list, or one whose
            // entries are all null or unbindable, leaves catSet empty.
            if (defaultCategorys == null)
            {
                foreach (BuiltInCategory item in Enum.GetValues(typeof(BuiltInCategory)))
                {
                    try
                    {
                        Category c = categories.get_Item(item);
                        if (c != null)
                        {
                            if (c.AllowsBoundParameters)
                            {
                                catSet.Insert(c);
                            }
                        }

                    }
                    catch { }
                }
            }
            else
            {
                foreach (var item in defaultCategorys)
                {
                    // Null entries and categories that do not allow bound parameters are skipped,
                    // so the set holds only bindable categories from the list.
                    if ((item != null) && (item.AllowsBoundParameters))
                    {
                        catSet.Insert(item);
                    }
                }


            }

            Dictionary<string, SharedParameters.Definition> toCreateGroupedParams0 = new Dictionary<string, SharedParameters.Definition>();
            toCreateGroupedParams0[parameterName] = new SharedParameters.Definition(parameterName, parameterType, catSet, parameterGroup, true, false);
            // File selection is identical to the single-category overload: the fixed file unless
            // the configuration flag is true and the application has a current shared parameter
            // file.
            if (!IfToUseCurrentSharedFile())
            {
                SharedParameters.CreateSharedParametersNew(doc, evbeVikSharedFile, sharedParameterGroup, toCreateGroupedParams0, false, true, false, false
                    , false, false);
            }
            else
            {
                string currentSharedFile = doc.Application.SharedParametersFilename;
                if (string.IsNullOrWhiteSpace(currentSharedFile))
                {
                    SharedParameters.CreateSharedParametersNew(doc, evbeVikSharedFile, sharedParameterGroup, toCreateGroupedParams0, false, true, false, false
                        , false, false);
                }
                else
                {
                    SharedParameters.CreateSharedParametersNew(doc, currentSharedFile, sharedParameterGroup, toCreateGroupedParams0, false, false, true, false
                        , false, false);

                }

            }

        }


        /// <summary>
        /// Builds the picker table. "Parameter Name" is filled from each ParameterInfo.Name, while
        /// "NewParameterName" and "ByConfiguration" are created as string columns and left empty.
        /// With addCreateShared true, the default, the localized create-new row is added. Every
        /// picker reads "Parameter Name" from the selected grid row, so that column name must stay
        /// in step with those readers.
        /// </summary>
        public static DataTable PrepareDataTable(Dictionary<string, ParameterInfo> allParameters, bool addCreateShared = true)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Parameter Name", typeof(string));
            table.Columns.Add("NewParameterName", typeof(string));
            table.Columns.Add("ByConfiguration", typeof(string));
            foreach (var item in allParameters)
            {
                table.Rows.Add(item.Value.Name);
            }
            if (addCreateShared)
            {
                table.Rows.Add(Localization.GetString("globalCaptionCreateNewSharedParameterItem"));
            }
            // Sorting the DefaultView, not the rows, orders what the form shows. The create-new
            // row sorts alphabetically among the parameter names rather than staying first or
            // last.
            table.DefaultView.Sort = "Parameter Name";
            return table;
        }

        /// <summary>
        /// Get all instance visible parameters in category
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, ParameterInfo> GetAllVisibleInstanceParameters(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category category)
        {
            // Collects every visible, writable parameter on elements of category, regardless of
            // data type, keyed by Definition.Name.
            Dictionary<string, ParameterInfo> result = new Dictionary<string, ParameterInfo>();

            List<Element> elements = CollectorUtils.GetElementsOfCategory(doc, category);

            foreach (Element element in elements)
            {
                if (element == null)
                    continue;

                foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(element))
                {
                    // If a parameter's Definition or properties throw, the empty catch skips that
                    // parameter and the scan moves on.
                    try
                    {
                        // Because the name is checked first, the first element carrying a name
                        // decides its ParameterInfo. Later same-named parameters are ignored, even
                        // if they have another data type.
                        if (!result.ContainsKey(parameter.Definition.Name))
                        {
                            if (!parameter.IsReadOnly)
                            {
                                // Internal and external definitions are kept only when their
                                // Visible flag is set. Any other Definition kind is added without
                                // a visibility test.
                                if (parameter.Definition is InternalDefinition)
                                {
                                    if (((InternalDefinition)parameter.Definition).Visible)
                                    {
                                        result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                    }
                                }
                                else if (parameter.Definition is ExternalDefinition)
                                {
                                    if (((ExternalDefinition)parameter.Definition).Visible)
                                    {
                                        result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                    }
                                }
                                else
                                {
                                    result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Get all instance visible parameters in category
        /// </summary>
        /// <returns>Visible, writable parameters of the given data type, keyed by name.</returns>
        public static Dictionary<string, ParameterInfo> GetAllVisibleInstanceParameters(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category category
            , ForgeTypeId parameterType, bool onlyShared = false, bool notEnumerated = false, bool includeSharedParametersSearch = false)
        {
            // The element scan adds nothing when the collector returns null or no elements, but
            // the shared parameter search below still runs in that case.
            Dictionary<string, ParameterInfo> result = new Dictionary<string, ParameterInfo>();
            List<Element> elements = CollectorUtils.GetElementsOfCategory(doc, category);
            if (elements != null && elements.Count > 0)
            {
                HashSet<string> idsToCheck = new HashSet<string>();
                foreach (Element element in elements)
                {
                    if (element == null)
                        continue;
                    // If building the key throws, control falls to the empty catch below. Such an
                    // element is neither recorded nor skipped, and its parameters are still
                    // scanned.
                    try
                    {
                        // Builds a key by concatenating, with no separator, the element id, its
                        // assembly instance id and its group id from GroupUtils, then the size of
                        // its parameter set. Example: id 1234, assembly -1, group -1 and 57
                        // parameters give "1234-1-157". A key already seen skips the element's
                        // parameter scan.
                        string key4Chec = element.Id.IntegerValue.ToString() + element.AssemblyInstanceId.IntegerValue.ToString() + GroupUtils.GetGroupID(element).IntegerValue.ToString();
                        try
                        {
                            // If reading the set size throws, the key stays without the count and
                            // is still checked and recorded.
                            key4Chec += ParameterUtilsAc.ParametersSet(element).Size.ToString();
                        }
                        catch
                        {
                            //da se markira drugacije
                        }
                        if (idsToCheck.Contains(key4Chec))
                        {
                            continue;
                        }
                        else
                        {
                            idsToCheck.Add(key4Chec);
                        }
                    }
                    catch
                    {

                    }

                    foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(element))
                    {
                        try
                        {
                            // With notEnumerated true, parameters with a negative id are left out.
                            // In Revit those are built-in parameters, so only project and shared
                            // parameters remain.
                            if ((notEnumerated) && (parameter.Id.IntegerValue < 0))
                            {
                                continue;
                            }
                            if (!result.ContainsKey(parameter.Definition.Name))
                            {
                                // A parameter must be writable and its Definition.GetDataType must
                                // equal parameterType. For example, with SpecTypeId.String.Text, a
                                // length or integer parameter is passed over.
                                if ((!parameter.IsReadOnly) && (parameter.Definition.GetDataType() == parameterType) && (!parameter.IsReadOnly))
                                {
                                    if (parameter.Definition is InternalDefinition)
                                    {
                                        if (((InternalDefinition)parameter.Definition).Visible)
                                        {
                                            // The same onlyShared test repeats in each definition
                                            // branch. With onlyShared false every visible match is
                                            // added; with true, only matches whose IsShared is
                                            // set.
                                            if (!onlyShared)
                                            {
                                                result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                            }
                                            else
                                            {
                                                if (parameter.IsShared)
                                                {
                                                    result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                                }
                                            }
                                        }
                                    }
                                    else if (parameter.Definition is ExternalDefinition)
                                    {
                                        if (((ExternalDefinition)parameter.Definition).Visible)
                                        {
                                            if (!onlyShared)
                                            {
                                                result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                            }
                                            else
                                            {
                                                if (parameter.IsShared)
                                                {
                                                    result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!onlyShared)
                                        {
                                            result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                        }
                                        else
                                        {
                                            if (parameter.IsShared)
                                            {
                                                result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }

            }
            // Entries from the shared parameter search are looked up by the category's integer id
            // and added only under names the element scan did not fill, so element-derived
            // ParameterInfo objects take precedence. Any exception in the search, including one
            // from reading category.Id, leaves the element results unchanged.
            if (includeSharedParametersSearch)
            {
                try
                {
                    List<ParameterInfo> sharedPars = ParameterInfo.GetSharedParametersAsParameterInfo(doc, category.Id.IntegerValue, parameterType, true);
                    if (sharedPars != null)
                    {
                        foreach (var item in sharedPars)
                        {
                            if (item == null)
                                continue;
                            if (!result.ContainsKey(item.Name))
                            {
                                result.Add(item.Name, item);
                            }
                        }
                    }
                }
                catch
                {

                }
            }
            return result;
        }


        /// <summary>
        /// Get all instance visible parameters in category
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, ParameterInfo> GetAllVisibleInstanceParameters(Autodesk.Revit.DB.Document doc, List<Autodesk.Revit.DB.Category> categorys,
            bool onlyShared = false, bool notEnumerated = false)
        {
            // Elements from each category in categorys are appended into one list before scanning.
            // Parameters are merged across categories, and the first element carrying a name, in
            // category order, decides the kept entry.
            Dictionary<string, ParameterInfo> result = new Dictionary<string, ParameterInfo>();
            List<Element> elements = new List<Element>();
            foreach (var category in categorys)
            {
                elements.AddRange(CollectorUtils.GetElementsOfCategory(doc, category));
            }
            // Unlike the single-category typed overload, this scan has no data type filter and no
            // per-element key, so every collected element's parameters are walked.
            foreach (Element element in elements)
            {
                if (element == null)
                    continue;

                foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(element))
                {
                    try
                    {
                        // notEnumerated drops negative-id built-in parameters, as in the typed
                        // overload; onlyShared below keeps only parameters whose IsShared is set.
                        if ((notEnumerated) && (parameter.Id.IntegerValue < 0))
                        {
                            continue;
                        }
                        if (!result.ContainsKey(parameter.Definition.Name))
                        {
                            if (!parameter.IsReadOnly)
                            {
                                if (parameter.Definition is InternalDefinition)
                                {
                                    if (((InternalDefinition)parameter.Definition).Visible)
                                    {
                                        if (!onlyShared)
                                        {
                                            result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                        }
                                        else
                                        {
                                            if (parameter.IsShared)
                                            {
                                                result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                            }
                                        }
                                    }
                                }
                                else if (parameter.Definition is ExternalDefinition)
                                {
                                    if (((ExternalDefinition)parameter.Definition).Visible)
                                    {
                                        if (!onlyShared)
                                        {
                                            result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                        }
                                        else
                                        {
                                            if (parameter.IsShared)
                                            {
                                                result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (!onlyShared)
                                    {
                                        result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                    }
                                    else
                                    {
                                        if (parameter.IsShared)
                                        {
                                            result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Get all instance visible parameters in category
        /// </summary>
        /// <returns></returns>
        public static List<KeyValuePair<string, object>> GetAllVisibleInstanceParametersCalculateValue(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Category category
            , StorageType storageType, bool includeSearchForTypeParameters = false)
        {
            // Values are the Parameter objects themselves, stored as object rather than
            // ParameterInfo. ConvertToSimpleDictionaryOfParameterInfo turns this method's result
            // into ParameterInfo entries.
            Dictionary<string, object> result = new Dictionary<string, object>();

            List<Element> elements = CollectorUtils.GetElementsOfCategory(doc, category);

            foreach (Element element in elements)
            {
                if (element == null)
                    continue;
                //instance parameters
                foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(element))
                {
                    try
                    {
                        if (!result.ContainsKey(parameter.Definition.Name))
                        {
                            // Integer and Double stand in for each other, so a request for Double
                            // also lists integer parameters and vice versa. String and ElementId
                            // must match exactly. Read-only parameters are not excluded here,
                            // unlike in the picker collectors.
                            if ((parameter.StorageType == storageType)
                                || ((storageType == StorageType.Integer) && (parameter.StorageType == StorageType.Double))
                                || ((storageType == StorageType.Double) && (parameter.StorageType == StorageType.Integer)))
                            {
                                // Visibility follows the picker collectors: internal and external
                                // definitions need Visible set, and other kinds pass.
                                if (parameter.Definition is InternalDefinition)
                                {
                                    if (((InternalDefinition)parameter.Definition).Visible)
                                    {
                                        result.Add(parameter.Definition.Name, parameter);
                                    }
                                }
                                else if (parameter.Definition is ExternalDefinition)
                                {
                                    if (((ExternalDefinition)parameter.Definition).Visible)
                                    {
                                        result.Add(parameter.Definition.Name, parameter);
                                    }
                                }
                                else
                                {
                                    result.Add(parameter.Definition.Name, parameter);
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                //type parameters
                if (includeSearchForTypeParameters)
                {
                    // When includeSearchForTypeParameters is true, the type element from
                    // GetObjectTypeAsElement is scanned right after each instance. A name first
                    // seen on an instance keeps the instance parameter, and a type parameter is
                    // added only under a name not yet taken. A null type, an empty parameter set
                    // or an exception skips the type scan for that element.
                    try
                    {
                        Element elementType = element.GetObjectTypeAsElement();
                        if ((elementType != null) && (ParameterUtilsAc.ParametersSet(elementType).Size > 0))
                        {
                            foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(elementType))
                            {
                                try
                                {
                                    if (!result.ContainsKey(parameter.Definition.Name))
                                    {
                                        if ((parameter.StorageType == storageType)
                                            || ((storageType == StorageType.Integer) && (parameter.StorageType == StorageType.Double))
                                            || ((storageType == StorageType.Double) && (parameter.StorageType == StorageType.Integer)))
                                        {
                                            if (parameter.Definition is InternalDefinition)
                                            {
                                                if (((InternalDefinition)parameter.Definition).Visible)
                                                {
                                                    result.Add(parameter.Definition.Name, parameter);
                                                }
                                            }
                                            else if (parameter.Definition is ExternalDefinition)
                                            {
                                                if (((ExternalDefinition)parameter.Definition).Visible)
                                                {
                                                    result.Add(parameter.Definition.Name, parameter);
                                                }
                                            }
                                            else
                                            {
                                                result.Add(parameter.Definition.Name, parameter);
                                            }

                                        }

                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }

            }

            // The dictionary is flattened to a list of name/value pairs, so each name appears
            // once.
            return result.ToList();
        }

        /// <summary>
        /// method gets all parameters from element for fill parameters
        /// also if from type
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public static Dictionary<string, ParameterInfo> GetAllVisibleParametersInfoForCalculateValue(Autodesk.Revit.DB.Document doc,
            Autodesk.Revit.DB.Category category, StorageType storageType, bool includeSearchForTypeParameters = false)
        {
            // Collects the category's elements and delegates to the list overload, which does all
            // the filtering.
            List<Element> elements = CollectorUtils.GetElementsOfCategory(doc, category);
            return GetAllVisibleParametersInfoForCalculateValue(elements, storageType, includeSearchForTypeParameters);
        }

        public static Dictionary<string, ParameterInfo> GetAllVisibleParametersInfoForCalculateValue(List<Element> elementsOfInterest,
            StorageType storageType, bool includeSearchForTypeParameters)
        {
            Dictionary<string, ParameterInfo> result = new Dictionary<string, ParameterInfo>();
            // A null or empty element list returns an empty dictionary, not null.
            if (!CollectionUtils.IsNullOrEmptyIList(elementsOfInterest))
            {
                foreach (Element element in elementsOfInterest)
                {
                    if (element == null)
                        continue;

                    foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(element))
                    {
                        try
                        {
                            // Parameters whose data type ForgeTypeId is empty are skipped in the
                            // instance scan; the type scan below has no such check.
                            if (parameter.Definition.GetDataType().Empty())
                                continue;

                            if (!result.ContainsKey(parameter.Definition.Name))
                            {
                                // The storage rule is the same as in
                                // GetAllVisibleInstanceParametersCalculateValue: Integer and
                                // Double stand in for each other, and read-only parameters are
                                // kept.
                                if ((parameter.StorageType == storageType)
                                    || ((storageType == StorageType.Integer) && (parameter.StorageType == StorageType.Double))
                                    || ((storageType == StorageType.Double) && (parameter.StorageType == StorageType.Integer)))
                                {
                                    if (parameter.Definition is InternalDefinition)
                                    {
                                        if (((InternalDefinition)parameter.Definition).Visible)
                                        {
                                            result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                        }
                                    }
                                    else if (parameter.Definition is ExternalDefinition)
                                    {
                                        if (((ExternalDefinition)parameter.Definition).Visible)
                                        {
                                            result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                        }
                                    }
                                    else
                                    {
                                        result.Add(parameter.Definition.Name, new ParameterInfo(parameter));
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    //type parameters
                    if (includeSearchForTypeParameters)
                    {
                        try
                        {
                            // Type parameters are considered only after the element's own
                            // parameters, so an instance parameter keeps any name it shares with
                            // its type.
                            Element elementType = element.GetObjectTypeAsElement();
                            if ((elementType != null) && (ParameterUtilsAc.ParametersSet(elementType).Size > 0))
                            {
                                foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(elementType))
                                {
                                    try
                                    {
                                        if (!result.ContainsKey(parameter.Definition.Name))
                                        {
                                            if ((parameter.StorageType == storageType)
                                                || ((storageType == StorageType.Integer) && (parameter.StorageType == StorageType.Double))
                                                || ((storageType == StorageType.Double) && (parameter.StorageType == StorageType.Integer)))
                                            {
                                                if (parameter.Definition is InternalDefinition)
                                                {
                                                    if (((InternalDefinition)parameter.Definition).Visible)
                                                    {
                                                        // Type parameters are wrapped with
                                                        // ParameterInfo(parameter, false), while instance
                                                        // parameters use the single-argument constructor, so
                                                        // entries from the two sources are built
                                                        // differently.
                                                        result.Add(parameter.Definition.Name, new ParameterInfo(parameter, false));
                                                    }
                                                }
                                                else if (parameter.Definition is ExternalDefinition)
                                                {
                                                    if (((ExternalDefinition)parameter.Definition).Visible)
                                                    {
                                                        result.Add(parameter.Definition.Name, new ParameterInfo(parameter, false));
                                                    }
                                                }
                                                else
                                                {
                                                    result.Add(parameter.Definition.Name, new ParameterInfo(parameter, false));
                                                }

                                            }

                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Metoda vraca liste svih parameter grupa
        /// </summary>
        public static DataTable GetParameterGroupNames(List<ForgeTypeId> parameterGroups)
        {
            // Builds two columns for the combo boxes in the create-new dialogs. groupName is the
            // localized label from LabelUtils shown to the user. group holds the ForgeTypeId
            // returned as SelectedValue and cast back before creation. Rows follow the order of
            // parameterGroups, and the dialogs sort them by label afterwards.
            DataTable table = new DataTable();
            table.Columns.Add("groupName", typeof(string));
            table.Columns.Add("group", typeof(ForgeTypeId));
            foreach (ForgeTypeId group in parameterGroups)
            {
                table.Rows.Add(new object[] { LabelUtils.GetLabelForGroup(group), group });
            }
            return table;
        }

        /// <summary>
        /// Method retrieving conventional architectural parameters with groups.
        /// </summary>
        public static List<ForgeTypeId> GetArchitecturalParametersGroup()
        {
            // A fixed list of three groups: Data, General and IdentityData. The create-new dialogs
            // preselect IdentityData from it.
            List<ForgeTypeId> architecturalParamGroup = new List<ForgeTypeId>();
            architecturalParamGroup.Add(GroupTypeId.Data);
            architecturalParamGroup.Add(GroupTypeId.General);
            architecturalParamGroup.Add(GroupTypeId.IdentityData);
            return architecturalParamGroup;
        }

        /// <summary>
        /// Method getting type parameters from element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static List<ParameterInfo> GetAllTypeParameters(Autodesk.Revit.DB.Document doc, Element element, ForgeTypeId parameterGroup)
        {
            // Reads the parameters of the element passed in, whether type or instance, and keeps
            // those whose group ForgeTypeId from ParameterUtilsAc.GetParameterGroupForgeId equals
            // parameterGroup. Only internal or external definitions with Visible set are kept.
            // Per-parameter failures are skipped, and a failure while enumerating the set returns
            // what was gathered so far.
            List<ParameterInfo> result = new List<ParameterInfo>();
            try
            {
                foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(element))
                {
                    try
                    {
                        if (parameter != null && parameter.Definition != null && ParameterUtilsAc.GetParameterGroupForgeId(parameter.Definition) == parameterGroup)
                        {
                            // Unlike the other collectors, a Definition that is neither internal
                            // nor external is left out here.
                            if (parameter.Definition is InternalDefinition)
                            {
                                if (((InternalDefinition)parameter.Definition).Visible)
                                {
                                    result.Add(new ParameterInfo(parameter));
                                }
                            }
                            else if (parameter.Definition is ExternalDefinition)
                            {
                                if (((ExternalDefinition)parameter.Definition).Visible)
                                {
                                    result.Add(new ParameterInfo(parameter));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                }
            }
            catch
            {

            }
            return result;
        }

        internal static Dictionary<string, ParameterInfo> ConvertToSimpleDictionaryOfParameterInfo(List<KeyValuePair<string, object>> parameters)
        {
            // Turns the name/object pairs from GetAllVisibleInstanceParametersCalculateValue into
            // ParameterInfo entries. Values that are null or are not a Parameter are dropped, and
            // a repeated key keeps its first entry.
            Dictionary<string, ParameterInfo> result = new Dictionary<string, ParameterInfo>();
            if ((parameters != null) && (parameters.Count > 0))
            {
                foreach (var parameter in parameters)
                {
                    if ((parameter.Value != null) && (!result.ContainsKey(parameter.Key)))
                    {
                        Parameter par = parameter.Value as Parameter;
                        if (par != null)
                        {
                            result.Add(parameter.Key, new ParameterInfo(par));
                        }

                    }
                }
            }
            // When nothing converts, including for a null or empty input, the result is null
            // rather than an empty dictionary, so callers must test for null.
            if (result.Count == 0)
            {
                result = null;
            }
            return result;
        }

        #region SortMark
        /// <summary>
        /// Method for getting parameter
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="category"></param>
        /// <param name="sharedParameterGroup"></param>
        /// <returns></returns>
        public static string GetParameterForSortMark(Autodesk.Revit.DB.Document doc, 
            Autodesk.Revit.DB.Category category, bool fromConfigExist, ForgeTypeId parameterType, ref bool byConfigParam,ref string internalName, string sharedParameterGroup = "SortMark",
            string formCaption = null, int formWidth = 0, int formHeight = 0, string msg = "")
        {
            // byConfigParam is reset first, so a cancelled or failed dialog reports false. As in
            // GetTextParameter, the sharedParameterGroup argument is replaced by the configured
            // component name.
            byConfigParam = false;
            sharedParameterGroup = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
            // The typed overload filters by parameterType with default flags. Built-in and project
            // parameters are listed, and no shared parameter search runs.
            var allParameters = GetAllVisibleInstanceParameters(doc, category, parameterType);
            var table = PrepareDataTableForSortMark(allParameters);
            // With fromConfigExist true, a localized by-configuration row with ByConfiguration set
            // to true is inserted at index 0. It lands ahead of the create-new row that
            // PrepareDataTableForSortMark already placed there. The resulting order is the
            // by-configuration row, the create-new row, then the names sorted by key.
            if (fromConfigExist)
            {
                var newRow = table.NewRow();
                newRow["Parameter Name"] = Localization.GetString("globalCaptionParameterByConfiguration");
                newRow["ByConfiguration"] = true;
                table.Rows.InsertAt(newRow, 0);
            }
            string captionMsg = Localization.GetString("SelectParameterForm");
            string captionParameter = Localization.GetString("globalCaptionParameter");
            FormShowData f = new FormShowData(table.DefaultView, captionMsg, DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false, false }, new int[] { 300 }, new string[] { Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(SpecTypeId.String.Text) + "] ", captionParameter }, 0);
            f.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            f.dataGrid.MultiSelect = false;
            // A caller message replaces the _msg text and disables the selection explanation;
            // without one the label is hidden.
            if (!string.IsNullOrWhiteSpace(msg))
            {
                f._msg.Text = msg;
                f.SetStatisticsEvent += Form_SetStatisticsEvent;
                f.ShowSelectionExplanation = false;
            }
            else
            {
                f._msg.Visible = false;
            }

            if (!string.IsNullOrEmpty(formCaption))
            {
                f.Text = formCaption;
            }
            if (formWidth > 0)
            {
                f.Width = formWidth;
            }
            if (formHeight > 0)
            {
                f.Height = formHeight;
            }
            if (f.ShowDialog() == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection selectedRows = f.dataGrid.SelectedRows;
                foreach (DataGridViewRow row in selectedRows)
                {
                    try
                    {
                        string pName = row.Cells["Parameter Name"].Value.ToString();
                        // Only the by-configuration row holds a value in the bool column. Other
                        // rows carry DBNull, which converts to an empty string and is skipped, so
                        // byConfigParam becomes true only for that row.
                        if ((row.Cells["ByConfiguration"].Value != null) && (!string.IsNullOrWhiteSpace(row.Cells["ByConfiguration"].Value.ToString())))
                        {
                            byConfigParam = Convert.ToBoolean(row.Cells["ByConfiguration"].Value);
                        }
                        // The by-configuration row is not the create-new item, so it falls to the
                        // lookup below. Unless a parameter shares its caption, both internalName
                        // and the return value become the localized caption text, and
                        // byConfigParam tells the caller which case applies.
                        if (pName == Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            DataTable parameterGroupNames = GetParameterGroupNames(GetArchitecturalParametersGroup());

                            FormGetValueComboBox frmGetValue = new FormGetValueComboBox(Localization.GetString("globalCaptionCreateSharedParameter"), typeof(string));
                            parameterGroupNames.DefaultView.Sort = "groupName";
                            frmGetValue.comboBoxValues.DataSource = parameterGroupNames.DefaultView;
                            frmGetValue.comboBoxValues.DisplayMember = "groupName";
                            frmGetValue.comboBoxValues.ValueMember = "group";
                            frmGetValue.comboBoxValues.SelectedValue = GroupTypeId.IdentityData;
                            frmGetValue.Width = 250;
                            frmGetValue.labelValue.Text = Localization.GetString("globalCaptionSharedParameterName") + ":";
                            frmGetValue.ForceTextNotNull = true;
                            if (frmGetValue.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                pName = frmGetValue.ReturnValue;
                                if (!string.IsNullOrEmpty(pName))
                                {
                                    CreateNewSharedParamter(doc, pName, (ForgeTypeId)frmGetValue.comboBoxValues.SelectedValue, sharedParameterGroup, parameterType, category);
                                    // A freshly created parameter has no entry in allParameters,
                                    // so its display name doubles as internalName.
                                    internalName = pName;
                                    return pName;
                                }
                                else { return ""; }
                            }
                            else { return ""; }
                        }
                        else
                        {
                            // As in GetTextParameter, a BuiltInParameter other than INVALID
                            // supplies the enum name as internalName, and any other pick uses the
                            // display name.
                            if ((allParameters.ContainsKey(pName)) && (allParameters[pName].BuiltinParam != BuiltInParameter.INVALID))
                            {
                                internalName = allParameters[pName].BuiltinParam.ToString();
                            }
                            else
                            {
                                internalName = pName;
                            }
                            return pName;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// Uses the same three columns as PrepareDataTable, except that ByConfiguration is typed
        /// bool, so GetParameterForSortMark can store true in it and read it back with
        /// Convert.ToBoolean.
        /// </summary>
        public static DataTable PrepareDataTableForSortMark(Dictionary<string, ParameterInfo> allParameters, bool addCreateShared = true)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Parameter Name", typeof(string));
            table.Columns.Add("NewParameterName", typeof(string));
            table.Columns.Add("ByConfiguration", typeof(bool));
            // Orders the dictionary keys with OrderBy before rows are added, and sets no
            // DefaultView sort, so the grid shows rows in insertion order. The reordered
            // dictionary is a new local copy, and the caller's dictionary is unchanged.
            allParameters = allParameters?.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);
            foreach (var item in allParameters)
            {
                table.Rows.Add(item.Value.Name);
            }
            if (addCreateShared)
            {
                var row = table.NewRow();
                row["Parameter Name"] = Localization.GetString("globalCaptionCreateNewSharedParameterItem");
                // InsertAt(row, 0) puts the create-new row first instead of sorting it among the
                // names, and its ByConfiguration cell stays DBNull.
                table.Rows.InsertAt(row, 0);
            }
            return table;
        }

        #endregion
    }
}
