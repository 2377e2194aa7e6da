// Stand-in for Revit's Autodesk.Revit.DB.ViewSheet: a sheet with its number, its title block and the viewports placed on it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSheet : View
    {
        private string _sheetNumber = string.Empty;

        internal ViewSheet()
        {
            ViewType = ViewType.DrawingSheet;
            SetCategoryInternal(BuiltInCategory.OST_Sheets);
        }

        public bool IsPlaceholder { get; internal set; }

        /// <summary>
        /// Sheets, unlike other views, may share a name.
        /// </summary>
        public override string Name
        {
            get => base.Name;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The sheet name is empty.", nameof(value));
                Document?.CheckModifiable();
                string old = base.Name;
                SetNameInternal(value);
                Document?.RecordUndo(() => SetNameInternal(old));
            }
        }

        /// <summary>
        /// Sheet numbers are unique in a project, as in Revit: a taken number is refused.
        /// </summary>
        public string SheetNumber
        {
            get => _sheetNumber;
            set
            {
                Document?.CheckModifiable();
                if (string.IsNullOrWhiteSpace(value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The sheet number is empty.", nameof(value));
                if (Document != null && Document.AllElements.OfType<ViewSheet>().Any(s => s != this && s.SheetNumber == value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The sheet number \"" + value + "\" is already in use.", nameof(value));
                string old = _sheetNumber;
                _sheetNumber = value;
                Document?.RecordUndo(() => _sheetNumber = old);
            }
        }

        /// <summary>
        /// A new sheet numbered after the highest number, with an instance of the title block type
        /// at its origin (none for an invalid id).
        /// </summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            FamilySymbol titleBlock = null;
            if (titleBlockTypeId != null && titleBlockTypeId != ElementId.InvalidElementId)
            {
                titleBlock = document.GetElement(titleBlockTypeId) as FamilySymbol;
                if (titleBlock?.Category == null || titleBlock.Category.Id.IntegerValue != (int)BuiltInCategory.OST_TitleBlocks)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The type is not a title block type.", nameof(titleBlockTypeId));
            }
            var sheet = new ViewSheet();
            int n = 1;
            while (document.AllElements.OfType<ViewSheet>().Any(s => s.SheetNumber == "S" + n)) n++;
            sheet._sheetNumber = "S" + n;
            sheet.SetNameInternal("Unnamed");
            document.AddElement(sheet);
            if (titleBlock != null)
            {
                var instance = new FamilyInstance { Location = new LocationPoint(XYZ.Zero), OwnerViewId = sheet.Id };
                instance.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                instance.SetTypeIdInternal(titleBlock.Id);
                document.AddElement(instance);
            }
            return sheet;
        }

        public ISet<ElementId> GetAllViewports() =>
            new HashSet<ElementId>(Document.AllElements.OfType<Viewport>().Where(v => v.SheetId == Id).Select(v => v.Id));

        public void DeleteViewport(Viewport viewport)
        {
            if (viewport == null || viewport.SheetId != Id)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The viewport is not on this sheet.", nameof(viewport));
            Document.Delete(viewport.Id);
        }
    }
}
