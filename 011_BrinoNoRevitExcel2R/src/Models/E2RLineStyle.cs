/*
 * Describes one line style mapped from an Excel border: its border kind and weight, the matching
 * Revit element if there is one, and candidate Revit pattern names.
 */
using BrinoNo.Revit.ExcelReader.Style;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Ac.Mui;

namespace BrinoNo.Revit.Excel2R.Models
{
    public class E2RLineStyle
    {
        public string Name { get; set; }
        public string E2RName { get; set; }
        public string IntenalName { get; set; }

        public ExcelBorderStyle LineType { get; set; } = ExcelBorderStyle.Unknown;
        public int Weight { get; set; }
        public string NameInRevit => StyleElement!=null? StyleElement.Name: Localization.GetString("combo_CreateNewLine");
        public ElementId StyleElementId { get; set; }
        public Element StyleElement { get; set; }
        public List<string> RevitPatterns { get; set; }
        /// <summary>
        /// Returns IntenalName, so lists and combo boxes show that name, and null while it is
        /// unset.
        /// </summary>
        public override string ToString()
        {
            return IntenalName;
        }

    }
}
