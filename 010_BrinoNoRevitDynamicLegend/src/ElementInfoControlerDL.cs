/*
 * Builds the grouping filter for the dynamic legend from a parameter list kept in one XML file,
 * and keeps the chosen grouping fields in a second XML file. GetFilter loads the parameters
 * through GetSelectedParameters and turns each one into a Field. It then takes the chosen fields
 * from the grouping file, or writes defaults if none are saved. The list read by the last
 * GetFilter call is kept in _listParameters, which is what the three-argument overload hands back.
 * SerializeSelected runs the same load on a fresh instance before it overwrites the chosen fields.
 */
using System.Collections.Generic;

using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.Extentions.Common.Controls.DataSerializations;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.DynamicLegend
{
    class ElementInfoControlerDl : ElementInfoControler
    {
        public static string ParametersFileName = "ElementInfoControlerDl_SelectedParameters.xml";
        /// <summary>
        /// GroupingFileName also becomes the filter's SerializationName, so DeleteGroupingFile
        /// removes the file the filter writes to.
        /// </summary>
        public static string GroupingFileName = "_ElementInfoDataDL.xml";

        List<ParameterInfo> _listParameters;

        public void GetFilter(out ElementFilter filter,
            out ElementFilterSelected filterSelected, out List<ParameterInfo> listParameters)
        {
            GetFilter(out filter, out filterSelected);

            listParameters = _listParameters;
        }

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = new ElementFilter();
            filter.Fields = new List<Field>();
            filter.SerializationName = GroupingFileName;

            filterSelected = null;

            // This call may already fill filterSelected. When the parameter file is missing or
            // empty, the defaults path writes Category, Family and Type as the chosen fields.
            _listParameters = GetSelectedParameters(ref filter, ref filterSelected);

            foreach (ParameterInfo parameterInfo in _listParameters)
            {
                bool isFieldInclude = true;
                // A parameter named res_Quantity stays in _listParameters but gets no Field.
                if (parameterInfo.Name == "res_Quantity")
                {
                    isFieldInclude = false;
                }

                if (isFieldInclude)
                {
                    Field field = new Field();
                    field.Name = parameterInfo.Name;
                    field.mlCode = parameterInfo.mlCode;

                    filter.Fields.Add(field);
                }
            }

            // A saved selection is read only when the defaults path has not already made one. If
            // nothing is saved either, Category, Family and Type are written and used.
            if (filterSelected == null)
            {
                filterSelected = filter.DeserializeSelected();
                if (filterSelected == null)
                {
                    SetDefaultFilterSelected(ref filter, ref filterSelected);
                }
            }
        }

        public static void SerializeSelected(List<string> groupingFields)
        {
            ElementInfoControlerDl control = new ElementInfoControlerDl();

            ElementFilter filter;
            ElementFilterSelected filterSelected;

            // Loading first gives a filter whose SerializationName is GroupingFileName, so the new
            // selection is written there.
            control.GetFilter(out filter, out filterSelected);

            if (filterSelected == null)
            {
                filterSelected = new ElementFilterSelected();
            }

            // The earlier chosen fields are replaced by the list passed in, not merged with it.
            filterSelected.Fields = groupingFields;
            filter.SerializeSelected(filterSelected);
        }

        public void DeleteFile()
        {
            ApplicationData.DeleteFile(ParametersFileName);
        }

        public void DeleteGroupingFile()
        {
            ApplicationData.DeleteFile(GroupingFileName);
        }

        private List<ParameterInfo> GetSelectedParameters(ref ElementFilter filter,
            ref ElementFilterSelected filterSelected)
        {
            List<ParameterInfo> selectedParameters = (List<ParameterInfo>)ApplicationData.DeserializeXml(
                typeof(List<ParameterInfo>), ParametersFileName);

            // A missing file (null) and a saved list with zero entries both fall through to the
            // four default parameters, which are then saved.
            if (selectedParameters != null)
            {
                if (selectedParameters.Count > 0)
                {
                    return selectedParameters;
                }
            }

            selectedParameters = new List<ParameterInfo>();
            selectedParameters.Add(new ParameterInfo("Category", Autodesk.Revit.DB.StorageType.String, "globalCaptionCategory"));
            selectedParameters.Add(new ParameterInfo("Family", Autodesk.Revit.DB.StorageType.String, "globalCaptionFamily"));
            selectedParameters.Add(new ParameterInfo("Type", Autodesk.Revit.DB.StorageType.String, "globalCaptionType"));
            selectedParameters.Add(ParameterInfo.GetQuantityParameterInfo());

            SaveSelectedParameters(selectedParameters);
            SetDefaultFilterSelected(ref filter, ref filterSelected);

            return selectedParameters;
        }

        private void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            ApplicationData.SerializeXml(selectedParameters, ParametersFileName);
        }

        /// <summary>
        /// Replaces whatever filterSelected held and saves it through the filter right away.
        /// </summary>
        private void SetDefaultFilterSelected(ref ElementFilter filter, ref ElementFilterSelected filterSelected)
        {
            filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            filterSelected.Fields.Add("Category");
            filterSelected.Fields.Add("Family");
            filterSelected.Fields.Add("Type");

            filter.SerializeSelected(filterSelected);
        }
    }
}
