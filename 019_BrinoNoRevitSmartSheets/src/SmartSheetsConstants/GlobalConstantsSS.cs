/*
 * Holds the string constants the sheet tools share: dialog captions, grid column names, settings
 * file names, parameter names, and the names, tooltips and set names of the rule settings. Every
 * member is a public const, so the values are fixed at compile time. A second class with the same
 * name, in the parent namespace, derives from this one. Code in BrinoNo.Revit.SmartSheets can
 * therefore reach the same constants as GlobalConstantsSS without qualifying the namespace.
 */
namespace BrinoNo.Revit.SmartSheets.SmartSheetsConstants
{
    /// <summary>
    /// Names shared by the sheet tools: grid columns, settings files, parameters and rule
    /// settings. The grid column names are also the binding paths of the dependent views grids.
    /// </summary>
    public class GlobalConstantsSS
    {
        /// <summary>
        /// Caption texts. The duplicate prefix ends in a space, so a caption built from it reads as
        /// "Duplicate: " followed by the name.
        /// </summary>
        public const string Caption_DuplicatePrefix = "Duplicate: ";
        public const string Caption_Revision_Schedule = "Revision Schedule";

        /// <summary>
        /// Grid column names. Each value is the same as its suffix, so a column created under one
        /// of these names can be looked up or bound by the same string.
        /// </summary>
        public const string ColumnName_Discipline = "Discipline";
        public const string ColumnName_Display = "Display";
        public const string ColumnName_DisplayName = "DisplayName";
        public const string ColumnName_Element = "Element";
        public const string ColumnName_ElementType = "ElementType";
        public const string ColumnName_Level = "Level";
        public const string ColumnName_LevelName = "LevelName";
        public const string ColumnName_Name = "Name";
        public const string ColumnName_Selected = "Selected";
        public const string ColumnName_SheetColumn = "SheetColumn";
        public const string ColumnName_SheetInfo = "SheetInfo";
        public const string ColumnName_SheetName = "SheetName";
        public const string ColumnName_Value = "Value";
        public const string ColumnName_View = "View";
        public const string ColumnName_ViewColumn = "ViewColumn";
        public const string ColumnName_ViewInfo = "ViewInfo";
        public const string ColumnName_ViewName = "ViewName";
        public const string ColumnName_ViewType = "ViewType";
        public const string ColumnName_ViewportColumn = "ViewportColumn";
        /// <summary>
        /// Takes its value from ElementsToDataTable.ElementColumnName. A const from another
        /// assembly is copied into this one at compile time, so a change there only shows here
        /// after a rebuild.
        /// </summary>
        public const string ColumnName_ZALTEZAElementHid = BrinoNo.ElementExtentions.ElementsToDataTable.ElementColumnName;

        /// <summary>
        /// File names only, with no folder; the code that reads or writes them supplies the path.
        /// </summary>
        public const string File_SharedParametersFileName = "SmartSheetsSharedParameters.txt";
        public const string File_ParametersSheets = "SmartSheetsSheetsParameters.xml";
        public const string File_ParametersVieports = "SmartSheetsViewportsParameters.xml";
        public const string File_GroupingVieports = "SmartSheetsViewportsGrouping.xml";

        /// <summary>
        /// Names of parameters read from or written to elements. Any spelling change breaks the
        /// match with parameters that are already stored under the old name.
        /// </summary>
        public const string ParameterName_MainView = "MainView";
        public const string ParameterName_Title_on_Sheet = "TitleOnSheet";
        public const string ParameterName_SheetNumber = "SheetNumber";
        public const string ParameterName_BID_SortMark_Data = "BID_SortMark_Data";
        public const string ParameterName_DL_Legend = "DL_Legend";
        public const string ParameterName_DL_LegendBlock = "DL_LegendBlock";
        public const string ParameterName_DL_LegendData = "DL_LegendData";
        public const string ParameterName_DL_LegendForm = "DL_LegendForm";
        public const string ParameterName_QL_LegendBlock = "QL_LegendBlock";
        public const string ParameterName_QL_LegendData = "QL_LegendData";
        public const string ParameterName_QL_LegendForm = "QL_LegendForm";
        /// <summary>
        /// Unlike the other parameter names, this one contains spaces.
        /// </summary>
        public const string Parameter_Associated_ViewSheet_Assembly_Instance_Id = "Associated Assembly Instance";

        /// <summary>
        /// Keys of the rule settings. The tooltips below pair with these keys by the same suffix,
        /// for example RuleParameterName_Scale with RuleParameterToolTip_Scale.
        /// </summary>
        public const string RuleParameterName_Scale = "Scale";
        public const string RuleParameterName_Crop = "Crop";
        public const string RuleParameterName_KeepCrop = "KeepCrop";
        public const string RuleParameterName_VisualStyle = "VisualStyle";
        public const string RuleParameterName_DetailLevel = "DetailLevel";
        public const string RuleParameterName_ViewTemplate = "ViewTemplate";
        public const string RuleParameterName_PlacementMethodOrigin = "PlacementMethodOrigin";
        public const string RuleParameterName_DeleteViewport = "DeleteViewport";
        public const string RuleParameterName_DuplicateViews = "DuplicateViews";
        public const string RuleParameterName_ViewCount = "ViewCount";

        /// <summary>
        /// Only seven of the ten rule settings have a tooltip. DeleteViewport, DuplicateViews and
        /// ViewCount have none here.
        /// </summary>
        public const string RuleParameterToolTip_Scale = "The new views take the scale of the template views.";
        public const string RuleParameterToolTip_Crop = "The new views take the crop region of the template views.";
        public const string RuleParameterToolTip_KeepCrop = "Views that are cropped already keep their crop region.";
        public const string RuleParameterToolTip_VisualStyle = "The new views take the visual style of the template views.";
        public const string RuleParameterToolTip_DetailLevel = "The new views take the detail level of the template views.";
        public const string RuleParameterToolTip_ViewTemplate = "The new views take the view template of the template views.";
        public const string RuleParameterToolTip_PlacementMethodOrigin = "Views are placed so that their model origin sits where the template's does; otherwise centre on centre.";

        /// <summary>
        /// Names of the rule setting sets, each beginning with SmartSheets.
        /// </summary>
        public const string RuleParameterSetName_Core = "SmartSheetsCore";
        public const string RuleParameterSetName_Mini = "SmartSheetsMini";
        public const string RuleParameterSetName_BuildingViews = "SmartSheetsBuildingViews";
        public const string RuleParameterSetName_DeleteViewport = "SmartSheetsDeleteViewport";
        public const string RuleParameterSetName_ViewportsSheets = "SmartSheetsViewportsSheets";
    }
}

namespace BrinoNo.Revit.SmartSheets
{
    /// <summary>
    /// The same names under the short name the sheet tools use.
    /// </summary>
    public class GlobalConstantsSS : SmartSheetsConstants.GlobalConstantsSS
    {
    }
}
