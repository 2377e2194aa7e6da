/*
 * Helpers that find a category from the current selection, collect a category's non-type elements,
 * and register one text shared parameter, named by SMConfig.ElementDataParameterName, bound to
 * every category that accepts bound parameters. The collection helpers take the document and
 * category from the sort flow. The parameter helper reads only the active document of the
 * application it is given.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Utilities;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public class SortMarkCommon
    {
        /// <summary>
        /// Walks every selected element and keeps the last one that has a category. For a selection
        /// of a wall, an element without a category, then a door, the door's category is returned.
        /// Returns null when no selected element has a category, and an element whose category
        /// lookup throws is skipped.
        /// </summary>
        public static Category GetCategoryFromSelectedElement(UIDocument doc)
        {
            Category category = (Category)null;
            foreach (Element selectionElement in SelectionUtils.GetSelectionElements(doc))
            {
                try
                {
                    if (selectionElement != null && selectionElement.Category != null)
                        category = selectionElement.Category;
                }
                catch
                {
                }
            }
            return category;
        }

        public static List<Element> GetElementsByCategory(Document doc, Category category)
        {
            return new FilteredElementCollector(doc).OfCategoryId(category.Id)
                .WhereElementIsNotElementType()
                .ToElements() as List<Element>;
        }

        public static List<Element> GetElementsByCategory(Document doc, BuiltInCategory category)
        {
            return new FilteredElementCollector(doc).OfCategory(category)
              .WhereElementIsNotElementType()
              .ToElements() as List<Element>;
        }

        public static void CreateSharedParameters(SMConfig config, UIApplication app)
        {
            Document document = app.ActiveUIDocument.Document;
            Categories categories = document.Settings.Categories;
            CategorySet categorySet = new CategorySet();
            // Tries every BuiltInCategory value. Values that the document's category table cannot
            // resolve either throw or give null, and are skipped. The set ends up holding only
            // categories that accept bound parameters.
            foreach (BuiltInCategory builtIn in Enum.GetValues(typeof(BuiltInCategory)))
            {
                try
                {
                    Category category = categories[builtIn];
                    if (category != null && category.AllowsBoundParameters)
                        categorySet.Insert(category);
                }
                catch
                {
                }
            }
            Dictionary<string, SharedParameters.Definition> dictionary = new Dictionary<string, SharedParameters.Definition>();
            dictionary[SMConfig.ElementDataParameterName] = new SharedParameters.Definition(SMConfig.ElementDataParameterName, SpecTypeId.String.Text, categorySet, GroupTypeId.IdentityData, false, false);
            string str = "T4R_SharedParameters.txt";
            SharedParameters.CreateSharedParametersNew(document, str, SortMarkGlobalParameters.SortMarkSharedParameterGroup, dictionary, false, true, false, false, false, false);
        }
    }
    
}
