using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark
{
    public static class SortMarkHellper
    {
        /// <summary>
        /// Sorts and marks the elements by each sort-mark configuration file in turn; a file that is
        /// missing is passed over. Needs an open transaction.
        /// </summary>
        public static void SortMarkByXml(Document doc, List<string> xmlPaths, List<Element> elements)
        {
            foreach (string path in xmlPaths)
            {
                SMConfig config = new SMConfigRepository().DeserializeSingleSmConfigurationFromPath(path);
                List<Element> sorted = null, notMatched = null;
                List<System.Tuple<Element, RenumberSetParameterResult>> notWritten = null;
                SMNumbering.SortMarkElements(doc, elements, config, ref sorted, ref notMatched, ref notWritten);
            }
        }
    }
}
