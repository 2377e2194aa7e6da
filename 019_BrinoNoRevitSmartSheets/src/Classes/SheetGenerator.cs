/*
 * SheetInfo describes a sheet, built from a ViewSheet with its assembly and value parameters, or
 * from a viewport's sheet parameters. CreateFromTemplate makes an unsaved copy with a new number
 * that carries the same parameters. SheetGeneratorInfo gathers the options, template sheet,
 * template viewports and view lists for generating sheet copies. It turns the template viewports
 * into a sorted grid data source and clones its option flags.
 */
using System;
using System.Collections.Generic;
using Ac.ProgressBar;
using BrinoNo.ElementUtils;
using BrinoNo.GlobalConstants;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.SmartSheets.UI_Revit.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using AutodeskDB = Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartSheets.Classes
{
    /// <summary>
    /// The constructor is private, so instances come only from InitSheetInfo, Init or
    /// CreateFromTemplate.
    /// </summary>
    public class SheetInfo
    {
        public int SheetId { get; set; }
        public string SheetNumber { get; set; }
        public string SheetName { get; set; }
        public ViewSheet Sheet { get; set; }
        public AssemblyInstance Assembly { get; set; }
        /// <summary>
        /// Sheets tied to an assembly get the assembly name first. FilterName always leaves it out.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (Assembly == null)
                    return string.Concat(SheetNumber, " - ", SheetName);
                else
                    return string.Concat(Assembly.Name, " - ", SheetNumber, " - ", SheetName);
            }
        }
        public string FilterName => string.Concat(SheetNumber, " - ", SheetName);

        /// <summary>
        /// The key is the parameter group's forge type id, then "-", then the parameter name, and
        /// entries are kept sorted by that key.
        /// </summary>
        public SortedDictionary<string, Parameter> Parameters = new SortedDictionary<string, Parameter>();

        private SheetInfo() { }

        public static SheetInfo InitSheetInfo(ViewSheet sheet)
        {
            try
            {
                var info = new SheetInfo
                {
                    SheetId = sheet.Id.IntegerValue,
                    SheetName = sheet.Name,
                    SheetNumber = sheet.SheetNumber,
                    Sheet = sheet
                };
                // An id of -1 means no assembly. The as-cast leaves Assembly null if the element
                // is not an AssemblyInstance.
                if (sheet.AssociatedAssemblyInstanceId.IntegerValue != -1)
                    info.Assembly = CollectorUtils.GetElement(sheet.Document, sheet.AssociatedAssemblyInstanceId) as AssemblyInstance;

                //Collect parameters.
                foreach (Parameter para in sheet.ParametersSet())
                {
                    // Only double, integer and string values are kept, so ElementId and valueless
                    // parameters are skipped.
                    if (para.StorageType == StorageType.Double || para.StorageType == StorageType.Integer || para.StorageType == StorageType.String)
                    {
                        var fieldName = para.Definition.GetParameterGroupForgeId().TypeId + "-" + para.Definition.Name;
                        // When two parameters share a group and name, the first one met is kept.
                        if (!info.Parameters.ContainsKey(fieldName))
                            info.Parameters.Add(fieldName, para);
                    }
                }

                return info;
            }
            catch (Exception)
            {
                // Any failure while reading the sheet returns null, so callers must check for
                // null.
                return null;
            }
        }

        /// <summary>
        /// Only OST_Viewports elements are accepted. Only the name and number are filled from the
        /// viewport's sheet parameters, so SheetId stays 0 and Sheet and Assembly stay null.
        /// </summary>
        public static SheetInfo Init(Element viewport)
        {
            try
            {
                if (viewport.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Viewports)
                {
                    var info = new SheetInfo
                    {
                        SheetName = viewport.GetParameterValueString(BuiltInParameter.VIEWPORT_SHEET_NAME),
                        SheetNumber = viewport.GetParameterValueString(BuiltInParameter.VIEWPORT_SHEET_NUMBER)
                    };
                    return info;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public SheetInfo CreateFromTemplate(string lastSheetNumber)
        {
            var duplicated = new SheetInfo();
            duplicated.SheetName = this.SheetName;
            if (string.IsNullOrEmpty(lastSheetNumber))
                lastSheetNumber = SheetManager.GetNewSheetNumber(this.SheetNumber);
            else
            {
                // Worked case "A-09": prefix "A-", suffix "09", number 10, no padding, and Replace
                // gives "A-10". For "A-009", number 9 pads "00" and the result is "A-009".
                var se = lastSheetNumber.EndNumber();

                if (int.TryParse(se.Number, out int number))
                {
                    var prefix = lastSheetNumber.Substring(0, se.Index);
                    var suffix = lastSheetNumber.Substring(se.Index);

                    number++;

                    prefix += se.GetStringToPad(number);
                    // Replace swaps every occurrence of the old digits in the suffix. The suffix
                    // holds only the trailing digits, so in practice this swaps the whole suffix.
                    suffix = suffix.Replace(se.Number, number.ToString());
                    lastSheetNumber = prefix + suffix;
                }

                lastSheetNumber = SheetManager.GetNewSheetNumber(lastSheetNumber);
            }

            // The number assigned to the copy is what SheetManager.GetNewSheetNumber returns for
            // the template's own SheetNumber.
            lastSheetNumber = SheetManager.GetNewSheetNumber(this.SheetNumber);

            duplicated.SheetNumber = lastSheetNumber;

            //Copy params.
            foreach (var p in Parameters)
            {
                // The copy's dictionary holds the same Parameter objects as the template, not new
                // ones.
                duplicated.Parameters.Add(p.Key, p.Value);
            }


            return duplicated;
        }
    }

    /// <summary>
    /// Contains all the info regarding the sheets to generate.
    /// </summary>
    public class SheetGeneratorInfo
    {
        public SheetGeneratorInfo()
        {
            // Only Views is created here. Sheets, ViewMap, Template and TemplateViewports stay
            // null until they are assigned.
            Views = new List<ViewInfo>();
        }
        public int SheetCopyCount { get; set; }

        #region Features
        public bool CopyViews { get; set; }
        public bool CenterToCenter { get; set; }
        public bool OriginToOrigin { get; set; }
        public List<ViewInfo> Views { get; set; }
        List<List<ViewInfo>> _viewMap;

        /// <summary>
        /// From the second sheet on.
        /// </summary>
        public List<List<ViewInfo>> ViewMap
        {
            get { return _viewMap; }
            set { _viewMap = value; }
        }

        public List<SheetInfo> Sheets { get; set; }

        public SheetInfo Template { get; set; }
        public List<AutodeskDB.Element> TemplateViewports { get; set; }
        #endregion

        #region Excecution Properties
        public bool Crop { get; set; }
        public bool KeepCrop { get; set; }
        public bool Scale { get; set; }
        public bool DeleteViewport { get; set; }
        public bool VisualStyle { get; set; }
        public bool DetailLevel { get; set; }
        public bool ViewTemplate { get; set; }
        #endregion

        /// <summary>
        /// TemplateViewports must be set before this is called. Viewports whose view yields no
        /// ViewInfo are left out.
        /// </summary>
        internal System.Data.DataView GetTemplateViewportsDatasource(SortedDictionary<string, ViewInfo> viewsAll)
        {
            var dt = BrinoNo.Revit.Extentions.Utilities.DataSetUtilities.GetDataTable4DataSource();
            dt.Columns.Add(GlobalConstantsSS.ColumnName_Element, typeof(AutodeskDB.Element));

            foreach (var bip in TemplateViewports)
            {
                var view = ViewManager.GetView(bip, viewsAll, true);
                var vInfo = ViewManager.GetInfo(view);
                if (vInfo != null)
                    dt.Rows.Add(bip.UniqueId, vInfo.DisplayName, bip);

            }
            dt.DefaultView.Sort = GlobalConstantsSS.ColumnName_Display;
            // The DefaultView is returned so that the sort on the display column applies to
            // whatever binds to it.
            return dt.DefaultView;
        }

        internal SheetGeneratorInfo CloneProperties()
        {
            // Only the option flags and the copy count are carried over. The clone gets a fresh
            // empty Views list and no sheets, template, viewports or view map.
            var cloned = new SheetGeneratorInfo
            {
                CenterToCenter = this.CenterToCenter,
                CopyViews = this.CopyViews,
                Crop = this.Crop,
                KeepCrop = this.KeepCrop,
                DeleteViewport = this.DeleteViewport,
                DetailLevel = this.DetailLevel,
                OriginToOrigin = this.OriginToOrigin,
                Scale = this.Scale,
                SheetCopyCount = this.SheetCopyCount,
                VisualStyle = this.VisualStyle,
                ViewTemplate = this.ViewTemplate
            };


            return cloned;
        }

        public bool GetCenterToCenter(View view)
        {
            // Views tied to an assembly are always placed center to center. Other views follow the
            // CenterToCenter option.
            if (view.AssociatedAssemblyInstanceId.IntegerValue == ElementId.InvalidElementId.IntegerValue)
                return this.CenterToCenter;
            else
                return true;
        }
    }
}
