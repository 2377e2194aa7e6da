using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.BIDGUI.BIDTreeBuilder.Core;

namespace BrinoNo.Revit.Extentions.BIDGUI.ElementViewController
{
    /// <summary>
    /// Shows again what is hidden in the active view: the hidden categories, and unless
    /// UnhideCategoriesOnly, the hidden elements. UnhideOnIsolate tells an isolation to show them
    /// first; ModelessDomainName names the domain a modeless window runs its tasks in.
    /// </summary>
    public class ElementViewControl
    {
        private readonly UIApplication _uiApp;

        public ElementViewControl(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public FormDialogType FormDialogType { get; set; }

        public string ModelessDomainName { get; set; }

        public bool UnhideOnIsolate { get; set; }

        public bool UnhideCategoriesOnly { get; set; }

        public void UnhideHiddenElementsWithTask()
        {
            var doc = _uiApp.ActiveUIDocument.Document;
            var view = _uiApp.ActiveUIDocument.ActiveView;
            var categories = doc.Settings.Categories.Cast<Category>().Where(x => view.GetCategoryHidden(x.Id)).Select(x => x.Id).ToList();
            var elements = UnhideCategoriesOnly ? new List<ElementId>()
                : new FilteredElementCollector(doc).WhereElementIsNotElementType().Where(x => x.IsHidden(view)).Select(x => x.Id).ToList();
            if (categories.Count == 0 && elements.Count == 0)
            {
                return;
            }
            using (var transaction = new Transaction(doc, Ac.Mui.Localization.GetString("UnhideAssemblies")))
            {
                transaction.Start();
                categories.ForEach(x => view.SetCategoryHidden(x, false));
                if (elements.Count > 0)
                {
                    view.UnhideElements(elements);
                }
                transaction.Commit();
            }
        }
    }
}
