/*
 * Holds the settings of a legend, including sort, filters, chosen parameters, pages, categories
 * and lists of element uids grouped into sections, and stores them as XML in a string parameter on
 * a Revit view. Init reads that parameter back into an instance and gives it the view's document.
 * Serialize writes it out and creates the shared parameter first if the view lacks it. The Get
 * methods turn section uids into Revit elements and filter them by category, element type name or
 * parameters. Those that read the private document need it set first, either by the constructor
 * with init true or by SetDbdocument.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.DynamicLegend.Serialization
{
    public class DynamicLegend
    {
        public List<string> Sort;
        public List<KeyValue> RowFilter;
        public List<KeyValue> RowFilterGrid;
        public bool AddRowNumber;
        public bool AddGrandTotals;
        public List<ParameterInfo> SelectedParameters;
        public List<Page> Pages;
        public List<CategoryDL> Categories;
        public List<string> GroupFields;
        public RasterData RasterData;
        public PageData PageData;

        /// <summary>
        /// Set by SetRowsPerPage, which stores 0 whenever the text does not convert to an int.
        /// </summary>
        public int RowsPerPage;

        public List<BrinoNo.Revit.Extentions.Serialization.XYZ> LegendComponentsLocations;
        public List<BrinoNo.Revit.Extentions.Serialization.XYZ> DetailItemsLocations;
        public List<int> StartBlockViews;
        /// <summary>
        /// Each of the five sections below keeps its elements only as a UIDs list of Revit UniqueId
        /// strings, which the Get and Delete methods resolve against a document when needed.
        /// </summary>
        public DynamicLegendSection StartBlock;
        public DynamicLegendSection Columns;
        public DynamicLegendSection ColumnsBlock;
        public DynamicLegendSection Rows;
        public DynamicLegendSection RowsBlock;
        public List<KeyValue> PreselectedFamilies;

        public LastUpdateData LastUpdate;

        /// <summary>
        /// The document that uids are resolved against in most Get methods; GetElements,
        /// GetElementsAsElementSet and DeleteElements take a document argument instead.
        /// </summary>
        private Document _dbDocument;

        /// <summary>
        /// Leaves every field null, including the document, which must then be supplied through
        /// SetDbdocument before any method that reads it.
        /// </summary>
        public DynamicLegend() { }

        /// <summary>
        /// With init true, all five sections start with empty UID lists so AddSectionUid and the
        /// Get loops can run at once; with init false nothing is set, not even the document.
        /// </summary>
        public DynamicLegend(Document document, bool init)
        {
            if (init)
            {
                StartBlock = new DynamicLegendSection();
                StartBlock.UIDs = new List<string>();

                Columns = new DynamicLegendSection();
                Columns.UIDs = new List<string>();

                ColumnsBlock = new DynamicLegendSection();
                ColumnsBlock.UIDs = new List<string>();

                Rows = new DynamicLegendSection();
                Rows.UIDs = new List<string>();

                RowsBlock = new DynamicLegendSection();
                RowsBlock.UIDs = new List<string>();

                _dbDocument = document;
            }
        }

        /// <summary>
        /// Adds the category only when no stored category has the same integer Id, so adding a
        /// category twice keeps one entry.
        /// </summary>
        public void AddCategory(Category category)
        {
            if (Categories == null) { Categories = new List<CategoryDL>(); }
            CategoryDL categoryDL = new CategoryDL(category.Id.IntegerValue, category.Name);
            if (!ContainsCategory(categoryDL))
            {
                Categories.Add(categoryDL);
            }
        }

        /// <summary>
        /// Converts the Revit point into the serializable XYZ type so it can be stored with the
        /// rest of the legend.
        /// </summary>
        public void AddDetailItemsLocation(XYZ xyz)
        {
            if (DetailItemsLocations == null) { DetailItemsLocations = new List<BrinoNo.Revit.Extentions.Serialization.XYZ>(); }
            DetailItemsLocations.Add(new BrinoNo.Revit.Extentions.Serialization.XYZ(xyz));
        }

        public void AddLegendComponentsLocation(XYZ xyz)
        {
            if (LegendComponentsLocations == null) { LegendComponentsLocations = new List<BrinoNo.Revit.Extentions.Serialization.XYZ>(); }
            LegendComponentsLocations.Add(new BrinoNo.Revit.Extentions.Serialization.XYZ(xyz));
        }

        /// <summary>
        /// Creates the list on first use and ignores a uid that the section already holds, so
        /// sections never contain duplicates.
        /// </summary>
        public void AddSectionUid(DynamicLegendSection section, string uid)
        {
            if (section.UIDs == null) { section.UIDs = new List<string>(); }
            if (!section.UIDs.Contains(uid))
            {
                section.UIDs.Add(uid);
            }
        }

        /// <summary>
        /// Matches on Id alone, not on name; any exception while scanning, such as from a null
        /// list, counts as not found.
        /// </summary>
        private bool ContainsCategory(CategoryDL categoryDL)
        {
            try
            {
                foreach (CategoryDL c in Categories)
                {
                    if (c.Id == categoryDL.Id)
                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Deletes every element listed in sectionDelete whose uid is absent from sectionKeep,
        /// skipping elements that do not resolve or have no category. Each deletion has its own
        /// try, so one failure does not stop the rest. As with any Revit model change, a
        /// transaction must be open.
        /// </summary>
        public void DeleteElements(Document dbDocument, DynamicLegendSection sectionDelete, DynamicLegendSection sectionKeep)
        {
            foreach (string uid in sectionDelete.UIDs)
            {
                if (!sectionKeep.UIDs.Contains(uid))
                {
                    try
                    {
                        Element el = CollectorUtils.GetElement(dbDocument, uid);
                        if (el != null)
                        {
                            if (el.Category != null)
                            {
                                DocumentUtils.DeleteElement(dbDocument, el);
                            }
                        }
                    }
                    catch (Exception ex) { }
                }
            }
        }

        /// <summary>
        /// Keeps annotation symbols whose type name starts with the given prefix and which carry a
        /// string parameter with the legend parameter name. A uid that does not resolve fails the
        /// type test and is skipped.
        /// </summary>
        public List<AnnotationSymbol> GetAnnotationSymbols(DynamicLegendSection section, string _legendFamilyNameShort)
        {
            List<AnnotationSymbol> retVal = new List<AnnotationSymbol>();
            foreach (string uid in section.UIDs)
            {
                Element el = CollectorUtils.GetElement(_dbDocument, uid);
                if (el is AnnotationSymbol)
                {
                    Parameter p = ParameterUtilsAc.GetParameter(el, BuiltInParameter.ELEM_TYPE_PARAM);
                    if (p != null)
                    {
                        Element el1 = CollectorUtils.GetElement(_dbDocument, p.AsElementId());
                        Parameter p1 = ParameterUtilsAc.GetParameter(el1, BuiltInParameter.ALL_MODEL_TYPE_NAME);
                        if (p1 != null)
                        {
                            string famName1 = p1.AsString();
                            // A prefix test that cannot throw on short names: with prefix "DL",
                            // "DL_Row" is padded to at least three characters and cut to "DL",
                            // which matches, while "D" becomes "D " and does not.
                            if (famName1.PadRight(_legendFamilyNameShort.Length + 1).Substring(0, _legendFamilyNameShort.Length) == _legendFamilyNameShort)
                            {
                                Parameter p2 = ParameterUtilsAc.GetParameter(el, GlobalConstantsDL.DynamicLegend_ParameterName);
                                if (p2 != null)
                                {
                                    if (p2.StorageType == StorageType.String)
                                    {
                                        retVal.Add(el as AnnotationSymbol);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Applies the same filter as the overload above to elements already in hand; only the
        /// element's type is looked up through the stored document.
        /// </summary>
        public List<AnnotationSymbol> GetAnnotationSymbols(List<Element> elementSet, string _legendFamilyNameShort)
        {
            List<AnnotationSymbol> retVal = new List<AnnotationSymbol>();
            foreach (Element el in elementSet)
            {
                if (el is AnnotationSymbol)
                {
                    Parameter p = ParameterUtilsAc.GetParameter(el, BuiltInParameter.ELEM_TYPE_PARAM);
                    if (p != null)
                    {
                        Element el1 = CollectorUtils.GetElement(_dbDocument, p.AsElementId());
                        Parameter p1 = ParameterUtilsAc.GetParameter(el1, BuiltInParameter.ALL_MODEL_TYPE_NAME);
                        if (p1 != null)
                        {
                            string famName1 = p1.AsString();
                            if (famName1.PadRight(_legendFamilyNameShort.Length + 1).Substring(0, _legendFamilyNameShort.Length) == _legendFamilyNameShort)
                            {
                                Parameter p2 = ParameterUtilsAc.GetParameter(el, GlobalConstantsDL.DynamicLegend_ParameterName);
                                if (p2 != null)
                                {
                                    if (p2.StorageType == StorageType.String)
                                    {
                                        retVal.Add(el as AnnotationSymbol);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the stored category ids as a set for quick membership tests.
        /// </summary>
        public HashSet<int> GetCategoriesHashSet()
        {
            HashSet<int> retVal = new HashSet<int>();
            foreach (CategoryDL cat in Categories)
            {
                retVal.Add(cat.Id);
            }
            return retVal;
        }

        /// <summary>
        /// Returns detail component family instances whose type name passes CompareByLeft against
        /// _legendDetailItemName. Uids that do not resolve are skipped. Any exception makes the
        /// method return null rather than a partial list.
        /// </summary>
        public List<Element> GetDetailItems(DynamicLegendSection section, string _legendDetailItemName)
        {
            try
            {
                List<Element> retVal = new List<Element>();

                int catId = _dbDocument.Settings.Categories[BuiltInCategory.OST_DetailComponents].Id.IntegerValue;

                foreach (string uid in section.UIDs)
                {
                    Element el = CollectorUtils.GetElement(_dbDocument, uid);
                    if (el != null && el.Category != null)
                    {
                        if (el.Category.Id.IntegerValue == catId)
                        {
                            if (el is FamilyInstance)
                            {
                                Parameter p = ParameterUtilsAc.GetParameter(el, BuiltInParameter.ELEM_TYPE_PARAM);
                                if (p != null)
                                {
                                    Element typeForDL = CollectorUtils.GetElement(this._dbDocument, p.AsElementId());
                                    Parameter pDL = ParameterUtilsAc.GetParameter(typeForDL, BuiltInParameter.ALL_MODEL_TYPE_NAME);
                                    if (pDL != null)
                                    {
                                        if (pDL.StorageType == StorageType.String)
                                        {
                                            string typeNameDL = pDL.AsString();
                                            if (StringUtils.CompareByLeft(typeNameDL, _legendDetailItemName))
                                            {
                                                retVal.Add(el);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex) { }
            return null;
        }

        /// <summary>
        /// Same filter as the section overload, applied to elements already resolved; an element
        /// with no category is skipped.
        /// </summary>
        public List<Element> GetDetailItems(List<Element> elementSet, string _legendDetailItemName)
        {
            try
            {
                List<Element> retVal = new List<Element>();

                int catId = _dbDocument.Settings.Categories[BuiltInCategory.OST_DetailComponents].Id.IntegerValue;

                foreach (Element el in elementSet)
                {
                    if (el.Category != null)
                    {
                        if (el.Category.Id.IntegerValue == catId)
                        {
                            if (el is FamilyInstance)
                            {
                                Parameter p = ParameterUtilsAc.GetParameter(el, BuiltInParameter.ELEM_TYPE_PARAM);
                                if (p != null)
                                {
                                    Element typeForDL = CollectorUtils.GetElement(this._dbDocument, p.AsElementId());
                                    Parameter pDL = ParameterUtilsAc.GetParameter(typeForDL, BuiltInParameter.ALL_MODEL_TYPE_NAME);
                                    if (pDL != null)
                                    {
                                        if (pDL.StorageType == StorageType.String)
                                        {
                                            string typeNameDL = pDL.AsString();
                                            if (StringUtils.CompareByLeft(typeNameDL, _legendDetailItemName))
                                            {
                                                retVal.Add(el);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex) { }
            return null;
        }

        /// <summary>
        /// Returns the elements that resolve in the given document in section order, dropping uids
        /// that do not resolve. Any exception returns null rather than a partial list.
        /// </summary>
        public List<Element> GetElements(Document document, DynamicLegendSection section)
        {
            try
            {
                List<Element> retVal = new List<Element>();
                foreach (string uid in section.UIDs)
                {
                    Element el = CollectorUtils.GetElement(document, uid);
                    if (el != null)
                    {
                        retVal.Add(el);
                    }
                }
                return retVal;
            }
            catch (Exception ex) { }
            return null;
        }

        /// <summary>
        /// Behaves exactly like GetElements.
        /// </summary>
        public List<Element> GetElementsAsElementSet(Document document, DynamicLegendSection section)
        {
            try
            {
                List<Element> retVal = new List<Element>();
                foreach (string uid in section.UIDs)
                {
                    Element el = CollectorUtils.GetElement(document, uid);
                    if (el != null)
                    {
                        retVal.Add(el);
                    }
                }
                return retVal;
            }
            catch (Exception ex) { }
            return null;
        }

        /// <summary>
        /// Keeps elements that have a legend component parameter and whose category id equals the
        /// fixed value below. Uids that no longer resolve are removed from the section itself, so
        /// calling this also prunes stale entries. Any exception returns null.
        /// </summary>
        public List<Element> GetLegendComponents(DynamicLegendSection section)
        {
            try
            {
                List<string> removeUIDs = new List<string>();

                List<Element> retVal = new List<Element>();

                int fingerCatId = -2000575;

                foreach (string uid in section.UIDs)
                {
                    Element el = CollectorUtils.GetElement(_dbDocument, uid);

                    if (el == null)
                    {
                        removeUIDs.Add(uid);
                    }
                    else
                    {
                        Parameter param = ParameterUtilsAc.GetParameter(el, BuiltInParameter.LEGEND_COMPONENT);

                        if (param != null)
                        {
                            if (el.Category.Id.IntegerValue == fingerCatId)
                            {
                                retVal.Add(el);
                            }
                        }
                    }
                }

                // Stale uids are removed only after the loop, because changing a List while
                // foreach enumerates it throws.
                foreach (string s in removeUIDs)
                {
                    section.UIDs.Remove(s);
                }

                return retVal;

            }
            catch (Exception ex) { }
            return null;
        }

        /// <summary>
        /// Applies the same category and parameter filter to elements already in hand. It removes
        /// nothing, because no section is involved.
        /// </summary>
        public List<Element> GetLegendComponents(List<Element> elementSet)
        {
            try
            {
                List<string> removeFaultUIDs = new List<string>();
                List<Element> retVal = new List<Element>();
                int fingerCatId = -2000575;

                foreach (Element el in elementSet)
                {
                    Parameter param = ParameterUtilsAc.GetParameter(el, BuiltInParameter.LEGEND_COMPONENT);

                    if (param != null)
                    {
                        if (el.Category.Id.IntegerValue == fingerCatId)
                        {
                            retVal.Add(el);
                        }
                    }
                }
                return retVal;

            }
            catch (Exception ex) { }
            return null;
        }

        /// <summary>
        /// For each legend component in the section, collects the element that its legend component
        /// parameter points to. Unlike the other getters, an exception gives back the list built so
        /// far, which may be empty, and never null. That list is empty if GetLegendComponents
        /// returned null.
        /// </summary>
        public List<Element> GetLegendComponentsComponents(DynamicLegendSection section)
        {
            List<Element> retVal = new List<Element>();

            try
            {
                List<Element> components = GetLegendComponents(section);
                foreach (Element el in components)
                {
                    Element el1 = ParameterUtilsAc.GetParameterValueAsElement(el, BuiltInParameter.LEGEND_COMPONENT);
                    if (el1 != null)
                    {
                        retVal.Add(el1);
                    }
                }
            }
            catch (Exception ex) { }

            return retVal;
        }

        /// <summary>
        /// Keeps elements whose category id equals the fixed value below and prunes unresolvable
        /// uids from the section. Each uid has its own try, so a failing lookup skips only that
        /// uid.
        /// </summary>
        public List<Element> GetRasterImages(DynamicLegendSection section)
        {
            try
            {
                List<string> removeFaultUIDs = new List<string>();
                List<Element> retVal = new List<Element>();
                int fingerCatId = -2000560;

                foreach (string uid in section.UIDs)
                {
                    try
                    {
                        Element el = CollectorUtils.GetElement(_dbDocument, uid);
                        if (el != null)
                        {
                            if (el.Category != null)
                            {
                                if (el.Category.Id.IntegerValue == fingerCatId)
                                {
                                    retVal.Add(el);
                                }
                            }
                        }
                        else
                        {
                            removeFaultUIDs.Add(uid);
                        }
                    }
                    catch { }
                }

                foreach (string s in removeFaultUIDs)
                {
                    section.UIDs.Remove(s);
                }

                return retVal;

            }
            catch (Exception ex) { }
            return null;
        }

        /// <summary>
        /// Returns the first selected parameter with an exactly equal Name, or null when none
        /// matches or the list is null.
        /// </summary>
        public ParameterInfo GetSelectedParameter(string name)
        {
            try
            {
                foreach (ParameterInfo paramInfo in SelectedParameters)
                {
                    if (paramInfo.Name == name)
                    {
                        return paramInfo;
                    }
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Looks for a single detail item in StartBlock that matches the given name and has exactly
        /// one text-group string parameter named like a grid column. If found, it returns that
        /// parameter's name and value. In every other case, including zero or several matches or an
        /// exception, both outputs stay null.
        /// </summary>
        public void GetSwingDirectionParameterValue(List<System.Windows.Forms.DataGridViewColumn> columns, string legendDetailItemName, ref string parameterName, ref string parameterValue)
        {
            try
            {
                // Reset first so any early exit, including a null detail item list caught below,
                // leaves no stale values in the caller's variables.
                parameterName = null;
                parameterValue = null;

                List<Element> detailItems = this.GetDetailItems(this.StartBlock, legendDetailItemName);
                if (detailItems.Count == 1)
                {
                    List<Parameter> paramsColumn = new List<Parameter>();

                    foreach (Element rebarDetailItem in detailItems)
                    {
                        foreach (Parameter param in ParameterUtilsAc.ParametersSet(rebarDetailItem))
                        {
                            if (ParameterUtilsAc.GetParameterGroupForgeId(param.Definition) == GroupTypeId.Text)
                            {
                                if (param.StorageType == StorageType.String)
                                {
                                    foreach (System.Windows.Forms.DataGridViewColumn column in columns)
                                    {
                                        if (column.Name == param.Definition.Name)
                                        {
                                            paramsColumn.Add(param);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Two or more matching parameters count as ambiguous and give no result.
                    if (paramsColumn.Count == 1)
                    {
                        parameterName = paramsColumn[0].Definition.Name;
                        parameterValue = paramsColumn[0].AsString();
                        return;
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Restores the legend stored on the view. If the view has no legend parameter, a new
        /// initialized legend is returned whatever initNewIfNull says. If the parameter exists but
        /// is blank or cannot be deserialized, initNewIfNull chooses between a new legend and null.
        /// </summary>
        public static DynamicLegend Init(View view, bool initNewIfNull)
        {
            DynamicLegend retVal = null;
            Parameter param = ParameterUtilsAc.GetParameter(view, GlobalConstantsDL.DynamicLegend_ViewParameterName);
            if (param == null)
            {
                retVal = new DynamicLegend(view.Document, true);
            }
            else
            {
                try
                {
                    string storedValue = param.AsString();
                    if (!string.IsNullOrWhiteSpace(storedValue)) 
                    { 
                        retVal = BrinoNo.Utilities.SerializationUtils.Serializer.DeserializeXml(storedValue, typeof(DynamicLegend), true) as DynamicLegend;
                        if (retVal != null) 
                        { 
                            // Gives the restored instance the view's document so the Get methods
                            // that use _dbDocument can resolve uids.
                            retVal.SetDbdocument(view.Document);
                        }
                    }
                }
                catch { }
                if (retVal == null)
                {
                    if (initNewIfNull)
                    {
                        retVal = new DynamicLegend(view.Document, true);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns true when some StartBlock element does not appear exactly once among the view's
        /// elements, matched by UniqueId. An empty StartBlock gives false.
        /// </summary>
        public bool IsDuplicateView(View view)
        {
            List<Element> docViewElements = CollectorUtils.GetViewElements(view);
            List<Element> elementSet = this.GetElements(view.Document, this.StartBlock);
            foreach (Element el in elementSet)
            {
                IEnumerable<Element> cnt = docViewElements.Where((Element ve) => ve.UniqueId == el.UniqueId);
                if (cnt.Count() != 1)
                {
                    return true;
                }
            }
            return false;
        }

        public void RefreshLastUpdate(string code, string message)
        {
            LastUpdate = new LastUpdateData(code, message);
        }

        /// <summary>
        /// Writes this legend as XML into the view's legend parameter. A model change like this
        /// needs an open transaction.
        /// </summary>
        public void Serialize(View view)
        {
            Parameter param = ParameterUtilsAc.GetParameter(view, GlobalConstantsDL.DynamicLegend_ViewParameterName);
            // If the parameter is missing, it is created as an instance text shared parameter
            // bound to the Views category. It is then looked up again on the view.
            if (param == null)
            {
                // Create SharedParameter for the View
                Dictionary<string, SharedParameters.Definition> definitionsForView = new Dictionary<string, SharedParameters.Definition>();
                Category category = view.Document.Settings.Categories[BuiltInCategory.OST_Views];
                CategorySet categorySet = new CategorySet();
                categorySet.Insert(category);
                bool instance = false;
                instance = true;
                definitionsForView.Add(GlobalConstantsDL.DynamicLegend_ViewParameterName, new SharedParameters.Definition(GlobalConstantsDL.DynamicLegend_ViewParameterName, SpecTypeId.String.Text, categorySet, instance));
                SharedParameters.CreateSharedParameters(view.Document, "DynamicLegendParametersTmp.txt", "DynamicLegendParameters", definitionsForView, true);
                param = ParameterUtilsAc.GetParameter(view, GlobalConstantsDL.DynamicLegend_ViewParameterName);
            }

            // If the parameter still cannot be found after creation, nothing is written and no
            // error is raised.
            if (param != null)
            {
                string val = BrinoNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this);
                param.Set(val);
            }
        }

        public void SetDbdocument(Document document)
        {
            this._dbDocument = document;
        }

        /// <summary>
        /// Stores an empty string, which Init treats as no stored legend.
        /// </summary>
        public void SetNull(View view)
        {
            bool result = ParameterUtilsAc.SetParameterValue(view, GlobalConstantsDL.DynamicLegend_ViewParameterName, "");
        }

        /// <summary>
        /// Parses text as an int: "25" gives 25, while "abc" or a value outside the int range
        /// throws and gives 0.
        /// </summary>
        public void SetRowsPerPage(string text)
        {
            try
            {
                RowsPerPage = Convert.ToInt32(text);
            }
            catch
            {
                RowsPerPage = 0;
            }
        }

        /// <summary>
        /// True when a selected parameter's Name equals the column name, or when its built-in
        /// parameter's display label does. Entries whose BuiltinParam is -1 skip the label check,
        /// and an exception from a single entry is swallowed so the loop goes on.
        /// </summary>
        internal bool ContainsParameterByColumnName(string name)
        {
            bool retVal = false;
            try
            {
                if (SelectedParameters != null && SelectedParameters.Count > 0)
                {
                    foreach (var param in SelectedParameters)
                    {
                        if (param != null)
                        {
                            if (param.Name == name)
                            {
                                retVal = true;
                                break;
                            }

                            try
                            {
                                if ((int)param.BuiltinParam != -1)
                                {
                                    if (LabelUtils.GetLabelFor(param.BuiltinParam) == name)
                                    {
                                        retVal = true;
                                        break;
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
            return retVal;
        }
    }
}
