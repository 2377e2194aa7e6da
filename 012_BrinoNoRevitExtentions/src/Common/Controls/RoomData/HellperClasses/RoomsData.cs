/*
 * Holds four lists of named check-box entries (room columns, wall segment columns, grouping fields
 * and on/off properties) that configure a room data view. The lists are loaded from an XML file
 * through ApplicationData, or built from defaults that are then written back, and are applied to a
 * DataGridView's columns and to a form's check boxes. Checked grouping fields become a
 * comma-separated sort string, a row filter expression and a list of field names. RoomsDataUtil
 * fills DataRow cells from a Revit room for such field names, and WallMaterials reads a material
 * from a wall type's layers. SetDatagrid, SetCheckBoxes and the grouping helpers iterate their
 * lists without null checks, so the configuration should come from init with true, the default
 * builders or the Add methods before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.Utilities;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.UnitUtilities;
using Ac.Mui;

namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public class RoomsData
    {
        /// <summary>
        /// Entries whose Name matches a grid column or a check box control name, and whose Checked
        /// flag gives that column's visibility or that box's state; null until created.
        /// </summary>
        public List<zaltezaDataGridCheckBox> Rooms = null;

        public List<zaltezaDataGridCheckBox> WallSegments = null;

        /// <summary>
        /// Only the checked entries count for sorting, row filtering and field name lists.
        /// </summary>
        public List<zaltezaDataGridCheckBox> GroupingFields = null;
        public List<zaltezaDataGridCheckBox> Properties = null;

        /// <summary>
        /// Leaves all four lists null; the Add methods create their list on demand, but the other
        /// methods do not.
        /// </summary>
        public RoomsData() { }
        /// <summary>
        /// Passing true creates all four lists empty; false behaves like the parameterless
        /// constructor.
        /// </summary>
        public RoomsData(bool init)
        {
            if (init)
            {
                this.Rooms = new List<zaltezaDataGridCheckBox>();
                this.WallSegments = new List<zaltezaDataGridCheckBox>();
                this.GroupingFields = new List<zaltezaDataGridCheckBox>();
                this.Properties = new List<zaltezaDataGridCheckBox>();
            }
        }


        /// <summary>
        /// A failed read returns null even when initNew is true. A read that yields null becomes an
        /// empty four-list configuration only when initNew is true, and otherwise stays null, which
        /// the default builders treat as "create defaults".
        /// </summary>
        public static RoomsData init(bool initNew, string fileName =  "_RoomData.xml")
        {
            RoomsData oRoomsData = new RoomsData();
            try
            {
                // The "as" cast turns a result of any other type into null, which is then handled
                // like a missing file.
                oRoomsData = ApplicationData.DeserializeXml(oRoomsData.GetType(), fileName) as RoomsData;
            }
            catch (Exception)
            {
                return null;
            }
            if (oRoomsData == null)
            {
                if (initNew)
                {
                    oRoomsData = new RoomsData(true);
                }
            }
            return oRoomsData;
        }

        
        /// <summary>
        /// Reads "_RoomDataCompact.xml". If that read fails or yields nothing, it builds the
        /// defaults below and saves them to the same file, so later calls read the saved copy. Of
        /// the defaults, only the "None" grouping field and no property start checked.
        /// </summary>
        public static RoomsData GetRoomDataConfigurationCompact()
        {
            RoomsData oRoomsData = RoomsData.init(false, "_RoomDataCompact.xml");

            if (oRoomsData == null)
            {
                oRoomsData = new RoomsData(true);
                oRoomsData.AddRoom("RoomId", "globalCaptionRoomId", true);
                oRoomsData.AddRoom("RoomNumber", "labelRoomWallSegmentNumber", true);
                oRoomsData.AddRoom("RoomUnboundedHeight", "labelRoomWallSegmentHeight", true);
                oRoomsData.AddRoom("AreaBrutto", "globalCaptionAreaBrutto", true);
                oRoomsData.AddRoom("AreaNetto", "globalCaptionAreaNetto", true);
                oRoomsData.AddRoom("Perimeter", "labelRoomWallSegmentLength", true);
                oRoomsData.AddRoom("Material", "globalCaptionMaterial", true);
                oRoomsData.AddRoom("WallId", "globalCaptionWallId", true);
                oRoomsData.AddRoom("RoomLevel", "globalCaptionRoomLevel", true);
                oRoomsData.AddRoom("RoomDepartment", "globalCaptionRoomDepartment", true);
                oRoomsData.AddRoom("RoomName", "globalCaptionRoomName", true);

                oRoomsData.AddWallSegment("RoomArea", "globalCaptionRoomArea", true);
                oRoomsData.AddWallSegment("RoomVolume", "globalCaptionRoomVolume", true);

                oRoomsData.AddGroupingField("None", "globalCaptionNone", true);
                oRoomsData.AddGroupingField("RoomLevel", "globalCaptionRoomLevel", false);
                oRoomsData.AddGroupingField("RoomDepartment", "globalCaptionRoomDepartment", false);
                oRoomsData.AddGroupingField("RoomName", "globalCaptionRoomName", false);
                oRoomsData.AddGroupingField("RoomNumber", "globalCaptionRoomNumber", false);

                oRoomsData.AddProperty("CurtainWallAsWindow", "globalCaptionCurtainWallAsWindow", false);

                oRoomsData.Serialize("_RoomDataCompact.xml");
            }
            return oRoomsData;
        }
    
        /// <summary>
        /// Each of the four Add methods creates its list if it is null and always appends.
        /// Duplicate names are not detected, so name lookups find only the first match.
        /// </summary>
        public void AddRoom(string Name, string mlCode, bool Checked)
        {
            if (this.Rooms == null)
            {
                this.Rooms = new List<zaltezaDataGridCheckBox>();
            }
            var oRoomData = new zaltezaDataGridCheckBox(Name, mlCode, Checked);
            this.Rooms.Add(oRoomData);
        }
        public void AddWallSegment(string Name, string mlCode, bool Checked)
        {
            if (this.WallSegments == null)
            {
                this.WallSegments = new List<zaltezaDataGridCheckBox>();
            }
            var oRoomData = new zaltezaDataGridCheckBox(Name, mlCode, Checked);
            this.WallSegments.Add(oRoomData);
        }
        public void AddGroupingField(string Name, string mlCode, bool Checked)
        {
            if (this.GroupingFields == null)
            {
                this.GroupingFields = new List<zaltezaDataGridCheckBox>();
            }
            var oRoomData = new zaltezaDataGridCheckBox(Name, mlCode, Checked);
            this.GroupingFields.Add(oRoomData);
        }
        public void AddProperty(string Name, string mlCode, bool Checked)
        {
            if (this.Properties == null)
            {
                this.Properties = new List<zaltezaDataGridCheckBox>();
            }
            var oRoomData = new zaltezaDataGridCheckBox(Name, mlCode, Checked);
            this.Properties.Add(oRoomData);
        }
        /// <summary>
        /// Compares names with exact, case-sensitive string equality and returns the first match's
        /// flag. Returns false when the list is null or no name matches.
        /// </summary>
        public bool IsGroupingFieldChecked(string Name)
        {
            if (this.GroupingFields != null)
            {
                foreach (var oRoomData in this.GroupingFields)
                {
                    if (oRoomData.Name == Name) 
                    { 
                        return oRoomData.Checked; 
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies only Rooms and WallSegments. A column whose Name equals an entry's Name gets the
        /// entry's visibility and a localized header. Entries with no column are skipped, and
        /// columns with no entry keep their settings. Both lists must be non-null.
        /// </summary>
        public void SetDatagrid(ref DataGridView oDataGridView)
        {
         
            foreach (var oRoomData in this.Rooms)
            {
                if (oDataGridView.Columns.Contains(oRoomData.Name))
                {
                    oDataGridView.Columns[oRoomData.Name].Visible = oRoomData.Checked;
                    oDataGridView.Columns[oRoomData.Name].HeaderText = Localization.GetString(oRoomData.mlCode);
                }
            }
            foreach (var oRoomData in this.WallSegments)
            {
                if (oDataGridView.Columns.Contains(oRoomData.Name))
                {
                    oDataGridView.Columns[oRoomData.Name].Visible = oRoomData.Checked;
                    oDataGridView.Columns[oRoomData.Name].HeaderText = Localization.GetString(oRoomData.mlCode);
                }
            }
        }
    
        /// <summary>
        /// Searches the whole control tree by name and changes a control only when exactly one
        /// match exists and it is a CheckBox. Grouping fields are looked up as prefix plus Name,
        /// e.g. prefix "cb" and "RoomLevel" give "cbRoomLevel"; the other lists use Name alone. All
        /// four lists must be non-null.
        /// </summary>
        public void SetCheckBoxes(System.Windows.Forms.Form oForm, string groupingFieldsPrefix)
        {

            foreach (var oRoomData in this.Rooms)
            {
                var selection = oForm.Controls.Find(oRoomData.Name, true);
                if (selection != null)
                {
                    if (selection.Length == 1)
                    {
                        if (selection[0] is CheckBox)
                        {
                            CheckBox selBox = selection[0] as CheckBox;

                            selBox.Checked = oRoomData.Checked;
                            selBox.Text = Localization.GetString(oRoomData.mlCode);
                        }
                    }
                }
            }
            foreach (var oRoomData in this.WallSegments)
            {
                var selection = oForm.Controls.Find(oRoomData.Name, true);
                if (selection != null)
                {
                    if (selection.Length == 1)
                    {
                        if (selection[0] is CheckBox)
                        {
                            CheckBox selBox = selection[0] as CheckBox;

                            selBox.Checked = oRoomData.Checked;
                            selBox.Text = Localization.GetString(oRoomData.mlCode);
                        }
                    }
                }
            }
            foreach (var oRoomData in this.GroupingFields)
            {
                var selection = oForm.Controls.Find(groupingFieldsPrefix + oRoomData.Name, true);
                if (selection != null)
                {
                    if (selection.Length == 1)
                    {
                        if (selection[0] is CheckBox)
                        {
                            CheckBox selBox = selection[0] as CheckBox;

                            selBox.Checked = oRoomData.Checked;
                            selBox.Text = Localization.GetString(oRoomData.mlCode);
                        }
                    }
                }
            }
            foreach (var oRoomData in this.Properties)
            {
                var selection = oForm.Controls.Find(oRoomData.Name, true);
                if (selection != null)
                {
                    if (selection.Length == 1)
                    {
                        if (selection[0] is CheckBox)
                        {
                            CheckBox selBox = selection[0] as CheckBox;

                            selBox.Checked = oRoomData.Checked;
                            selBox.Text = Localization.GetString(oRoomData.mlCode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes to "_RoomData.xml", the file that init and GetRoomDataConfiguration read by
        /// default.
        /// </summary>
        public void Serialize()
        {
            ApplicationData.SerializeXml(this, "_RoomData.xml");
        }

        public void Serialize(string fileName)
        {
            ApplicationData.SerializeXml(this, fileName);
        }


        /// <summary>
        /// Joins checked names in list order. For example, with RoomLevel and RoomName checked the
        /// loop builds ",RoomLevel,RoomName", and Substring(1) drops the leading comma to give
        /// "RoomLevel,RoomName". With none checked it returns "".
        /// </summary>
        public string GetGroupingFieldsSortString()
        {
            string x = "";
            foreach (var oRoomData in this.GroupingFields)
            {
                if (oRoomData.Checked)
                    x += "," + oRoomData.Name;
            }
            if (!string.IsNullOrEmpty(x))
            {
                x = x.Substring(1);
            }
            return x;
        }
         
        /// <summary>
        /// Builds a filter that matches rows sharing dr's values in every checked grouping field.
        /// DBNull becomes "[Name] is NULL", and other values are passed through SqlEncode and
        /// quoted. dr needs a column for each checked field, or the indexer throws.
        /// </summary>
        public string GetRowFilter(System.Data.DataRow dr)
        {
            string x = "";

            foreach (var oRoomData in this.GroupingFields)
            {
                if (oRoomData.Checked)
                {
                    if (dr[oRoomData.Name] is DBNull)
                    {
                        x += " AND [" + oRoomData.Name + "] is NULL ";                      
                    }
                    else
                    {
                        x += " AND [" + oRoomData.Name + "] = '" + DataSetUtilities.SqlEncode(dr[oRoomData.Name].ToString()) + "'";

                    }
                }
            }

            // Each part begins with " AND " (5 characters), so Substring(5) strips it. For
            // example, " AND [RoomLevel] = 'L1'" becomes "[RoomLevel] = 'L1'". With nothing
            // checked the result is "".
            if (!string.IsNullOrEmpty(x))
            {
                if (x.Length > 4)
                    x = x.Substring(5);
            }
            return x;
        }

        /// <summary>
        /// Appends the checked names to the caller's list, which is modified, or to a new list when
        /// null is passed. It returns an array of the whole list, so items already there come
        /// first.
        /// </summary>
        public string[] GetGroupingFieldsNames(List<string> listOfStrings)
        {
            if (listOfStrings == null)
            {
                listOfStrings = new List<string>(); 
            }

            foreach (var oRoomData in this.GroupingFields)
            {
                if (oRoomData.Checked)
                    listOfStrings.Add(oRoomData.Name);                   
               
            }
           string[] strArray = listOfStrings.ToArray();
           return strArray;
        }

        /// <summary>
        /// Same lookup as IsGroupingFieldChecked, but over Properties.
        /// </summary>
        public bool GetPropertyValue(string propertyName)
        {
            if (this.Properties != null)
            {
                foreach (var oRoomData in this.Properties)
                {
                    if (oRoomData.Name == propertyName)
                    {
                        return oRoomData.Checked;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Gets if RoomDataMenu can be shown
        /// </summary>
        /// <param name="elements">List of elements to check out</param>
        /// <param name="uiApp">Actual UIApplication</param>
        /// <returns></returns>
        public static bool SetShowRoomDataMenu(List<Element> elements, UIApplication uiApp)
        {
            // Counts rooms, but returns false as soon as an element belongs to a document other
            // than the active UI document or has no category. True requires every element to be a
            // room and the list to be non-empty, so an empty list gives false.
            int num1 = 0;
            foreach (var oElement in elements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oElement.Document)) return false;
                if (oElement.Category == null) return false;
                if (oElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Rooms)
                    ++num1;
            }

            if (num1 == elements.Count && num1!=0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// Static helpers that fill data rows with room values and build the full default
    /// configuration.
    /// </summary>
    class RoomsDataUtil
    {
        /// <summary>
        /// Does nothing unless the element is a Room. Each known field name writes one cell and
        /// unknown names are ignored, so the row needs a column for every known name passed in. A
        /// cell keeps its old value when the parameter is missing or not stored as a string, or
        /// when the room has no level.
        /// </summary>
        public static void SetDataRowWithRoomData(IEnumerable<Document> documents, Element room, System.Data.DataRow dr, string[] fields)
        {

            Parameter p = null;
            var r = room as Autodesk.Revit.DB.Architecture.Room;
            if (r != null)
            {
                foreach (var field in fields)
                {
                    switch (field)
                    {
                        case "RoomDepartment":
                            p = ParameterUtilsAc.GetParameter(r, BuiltInParameter.ROOM_DEPARTMENT);
                            if (p != null)
                            {
                                if (p.StorageType == StorageType.String)
                                {
                                    string paramS = p.AsString();
                                    // A null department string is stored as "" rather than null.
                                    if (paramS == (string)null) { paramS = ""; }
                                    dr[field] = paramS;
                                }
                            }
                            break;
                        case "RoomName":
                            p = ParameterUtilsAc.GetParameter(r, BuiltInParameter.ROOM_NAME);
                            if (p != null)
                            {
                                if (p.StorageType == StorageType.String)
                                {
                                    dr[field] = p.AsString();
                                }
                            }
                            break;
                        case "RoomLevel":
                            if (LevelUtils.Level(r) != null)
                            {
                                dr[field] = LevelUtils.Level(r).Name;
                            }
                            break;
                        case "RoomArea":
                            // Area and volume are converted from the API's internal values by the
                            // unit extension methods, using the room's own document.
                            dr[field] = r.Area.Document_Area_DUT_FromApi(r.Document, -1);
                            break;
                        case "RoomVolume":
                            dr[field] = r.Volume.Document_Volume_DUT_FromApi(r.Document);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Each row's elementField column should hold the Element. A value that is not an Element
        /// becomes null, and the null-room check in SetDataRowWithRoomData then leaves that row
        /// unchanged.
        /// </summary>
        public static void SetDataTableWithRoomData(IEnumerable<Document> documents, ref System.Data.DataTable oDataTable, string elementField, string[]fields)
        {

            foreach (System.Data.DataRow dr in oDataTable.Rows)
            {
                SetDataRowWithRoomData(documents, dr[elementField] as Element, dr, fields);
                
            }
        }

        /// <summary>
        /// Full configuration stored in "_RoomData.xml". The defaults add room and wall segment
        /// entries only, so GroupingFields and Properties end up empty but not null, because the
        /// constructor is called with true.
        /// </summary>
        public static RoomsData GetRoomDataConfiguration()
        {
            RoomsData oRoomsData = RoomsData.init(false, "_RoomData.xml");

            if (oRoomsData == null)
            {
                oRoomsData = new RoomsData(true);
                oRoomsData.AddRoom("RoomId", "globalCaptionRoomId", true);
                oRoomsData.AddRoom("RoomNumber", "globalCaptionRoomNumber", true);
                oRoomsData.AddRoom("RoomUnboundedHeight", "RoomUnboundedHeight", true);
                oRoomsData.AddRoom("AreaBrutto", "globalCaptionAreaBrutto", true);
                oRoomsData.AddRoom("AreaNetto", "globalCaptionAreaNetto", true);
                oRoomsData.AddRoom("Perimeter", "globalCaptionPerimeter", true);

                oRoomsData.AddWallSegment("Length", "globalCaptionLength", true);
                oRoomsData.AddWallSegment("CalculatingHeigth", "CalculatingHeigth", true);
                oRoomsData.AddWallSegment("AreaBruttoS", "globalCaptionAreaBrutto", true);
                oRoomsData.AddWallSegment("AreaNettoS", "globalCaptionAreaNetto", true);
                oRoomsData.AddWallSegment("Material", "globalCaptionMaterial", true);
                oRoomsData.AddWallSegment("WallId", "globalCaptionWallId", true);               
           
                oRoomsData.Serialize();
            }
            return oRoomsData;
        }
    }

    class WallMaterials
    {
        /// <summary>
        /// Walks every layer of the wall type's compound structure and keeps the last one whose
        /// material id resolves to a Material. It returns that material's name and sets id. When no
        /// layer qualifies it returns "" and leaves id unchanged.
        /// </summary>
        public static String GetWallInteriorMaterial(ref Wall oWall, ref int id)
        {
            Material oMaterial = null;
            if (oWall.WallType != null)
            {
                CompoundStructure oCompoundStructure = oWall.WallType.GetCompoundStructure();
                if (oCompoundStructure != null)
                {
                    System.Collections.Generic.IList<CompoundStructureLayer> oCompoundStructureLayers = oCompoundStructure.GetLayers();
                    if (oCompoundStructureLayers != null)
                    {
                        foreach (CompoundStructureLayer oCompoundStructureLayer in oCompoundStructureLayers)
                        {
                            var oElement = CollectorUtils.GetElement(oWall.Document, oCompoundStructureLayer.MaterialId.IntegerValue);
                            if (oElement is Material)
                            {
                                oMaterial = oElement as Material;
                            }
                        }
                    }
                }
            }
            if (oMaterial == null) { return ""; }
            id = oMaterial.Id.IntegerValue;
            return oMaterial.Name;
        }
        /// <summary>
        /// Same walk, but it stops at the first layer whose material resolves, so it picks the
        /// opposite end of the layer list from GetWallInteriorMaterial.
        /// </summary>
        public static String GetWallExteriorMaterial(ref Wall oWall, ref int id)
        {
            Material oMaterial = null;
            if (oWall.WallType != null)
            {
                CompoundStructure oCompoundStructure = oWall.WallType.GetCompoundStructure();
                if (oCompoundStructure != null)
                {
                    System.Collections.Generic.IList<CompoundStructureLayer> oCompoundStructureLayers = oCompoundStructure.GetLayers();
                    if (oCompoundStructureLayers != null)
                    {
                        foreach (CompoundStructureLayer oCompoundStructureLayer in oCompoundStructureLayers)
                        {
                            var oElement = CollectorUtils.GetElement(oWall.Document, oCompoundStructureLayer.MaterialId.IntegerValue);
                            if (oElement is Material)
                            {
                                oMaterial = oElement as Material;
                                break;
                            }
                        }
                    }
                }
            }
            if (oMaterial == null) { return ""; }
            id = oMaterial.Id.IntegerValue;
            return oMaterial.Name;
        }

    }
}
