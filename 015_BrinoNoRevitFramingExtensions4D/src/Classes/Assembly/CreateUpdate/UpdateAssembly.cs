using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    public static class UpdateAssembly
    {
        /// <summary>
        /// Feet between the centres of views placed side by side on a sheet.
        /// </summary>
        private const double ViewSpacing = 0.5;

        /// <summary>
        /// Places the views and the detail views kept for the assembly that are on no sheet yet on the
        /// assembly's sheet, one beside the other; the sheet, named after the assembly type, is made
        /// with the configuration's title block when it does not exist and createSheet is set.
        /// Nothing without a title block in the configuration. Needs an open transaction.
        /// </summary>
        public static void ApplySheetTemplate(AssemblyInstance assembly, List<View> views, DefaultWorkShopmanager config, bool createSheet, bool replaceViews)
        {
            var doc = assembly?.Document;
            var titleBlockId = config?.AssemblySheetConfig?.GetTitleBlockId(doc);
            if (titleBlockId == null || titleBlockId == ElementId.InvalidElementId || views == null)
                return;
            var sheet = GetAssemblySheet(assembly);
            if (sheet == null)
            {
                if (!createSheet)
                    return;
                sheet = ViewSheet.Create(doc, titleBlockId);
                sheet.Name = assembly.AssemblyTypeName;
            }
            var placed = new FilteredElementCollector(doc).OfClass(typeof(Viewport)).Cast<Viewport>().ToList();
            if (replaceViews)
            {
                placed.Where(x => x.SheetId == sheet.Id).ToList().ForEach(sheet.DeleteViewport);
                placed.RemoveAll(x => x.SheetId == sheet.Id);
            }
            var position = placed.Count(x => x.SheetId == sheet.Id);
            foreach (var view in views.Concat(DetailViewMakeshiftAssemblyUtils.GetHostViews(assembly)).Where(x => placed.All(y => y.ViewId != x.Id) && Viewport.CanAddViewToSheet(doc, sheet.Id, x.Id)))
            {
                Viewport.Create(doc, sheet.Id, view.Id, new XYZ(ViewSpacing * (position++ + 1), ViewSpacing, 0));
            }
        }

        /// <summary>
        /// The sheet of the assembly's type, named after it; null when there is none.
        /// </summary>
        public static ViewSheet GetAssemblySheet(AssemblyInstance assembly)
        {
            return new FilteredElementCollector(assembly.Document).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().FirstOrDefault(x => x.Name == assembly.AssemblyTypeName);
        }
    }
}
