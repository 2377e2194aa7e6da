// Stand-in for Revit's Autodesk.Revit.DB.ViewSheet: a drawing sheet with its number, name and title block.
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSheet : View
    {
        /// <summary>
        /// The sheet's assembly, as Revit shows it among the sheet's parameters.
        /// </summary>
        internal const string AssemblyParameterName = "Associated Assembly Instance";

        internal ViewSheet()
        {
            SetCategoryInternal(BuiltInCategory.OST_Sheets);
            ViewType = ViewType.DrawingSheet;
            AddParameter(BuiltInParameter.SHEET_NUMBER, "Sheet Number", StorageType.String, string.Empty);
            AddParameter(BuiltInParameter.SHEET_NAME, "Sheet Name", StorageType.String, "Unnamed");
            AddParameter(new InternalDefinition(AssemblyParameterName, BuiltInParameter.INVALID, null, null), StorageType.ElementId, ElementId.InvalidElementId);
        }

        /// <summary>
        /// Unique in the project, whatever the letter case: a number in use is refused.
        /// </summary>
        public string SheetNumber
        {
            get => get_Parameter(BuiltInParameter.SHEET_NUMBER).AsString();
            set => get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(value);
        }

        public override string Name
        {
            get => get_Parameter(BuiltInParameter.SHEET_NAME)?.AsString() ?? base.Name;
            set => get_Parameter(BuiltInParameter.SHEET_NAME).Set(value);
        }

        public bool IsPlaceholder { get; internal set; }

        public void DeleteViewport(Viewport viewport)
        {
            if (viewport == null || viewport.SheetId != Id)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The viewport is not on this sheet.", nameof(viewport));
            Document.Delete(viewport.Id);
        }

        public override ElementId AssociatedAssemblyInstanceId => LookupParameter(AssemblyParameterName)?.AsElementId() ?? ElementId.InvalidElementId;

        /// <summary>
        /// A new sheet numbered after the last sheet made, with an instance of the title block
        /// type at its origin (none for an invalid id).
        /// </summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            document.CheckModifiable();
            ViewSheet last = document.AllElements.OfType<ViewSheet>().OrderBy(s => s.Id.IntegerValue).LastOrDefault();
            var sheet = document.AddElement(new ViewSheet());
            sheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).InitValue(NextNumber(document, last?.SheetNumber ?? "A100"));
            if (titleBlockTypeId != null && titleBlockTypeId != ElementId.InvalidElementId)
            {
                var block = new FamilyInstance { OwnerViewId = sheet.Id };
                block.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                block.SetTypeIdInternal(titleBlockTypeId);
                block.Location = new LocationPoint(XYZ.Zero);
                document.AddElement(block);
            }
            return sheet;
        }

        private static string NextNumber(Document document, string number)
        {
            int end = number.Length;
            while (end > 0 && char.IsDigit(number[end - 1])) end--;
            long value = end < number.Length ? long.Parse(number.Substring(end)) : 0;
            string next;
            do next = number.Substring(0, end) + (++value).ToString().PadLeft(number.Length - end, '0');
            while (document.AllElements.OfType<ViewSheet>().Any(s => string.Equals(s.SheetNumber, next, StringComparison.OrdinalIgnoreCase)));
            return next;
        }

        /// <summary>
        /// A sheet shows only what is drawn on it: title blocks, viewports, schedules, annotations.
        /// </summary>
        internal override bool ShowsElement(Element element) => element.OwnerViewId == Id && base.ShowsElement(element);

        internal override void CheckParameterValue(Parameter parameter, object value)
        {
            if (parameter.Definition is InternalDefinition d && d.BuiltInParameter == BuiltInParameter.SHEET_NUMBER
                && (string.IsNullOrWhiteSpace(value as string)
                    || Document.AllElements.OfType<ViewSheet>().Any(s => s != this && string.Equals(s.SheetNumber, (string)value, StringComparison.OrdinalIgnoreCase))))
                throw new Autodesk.Revit.Exceptions.ArgumentException("Sheet number is already in use or empty.", "SheetNumber");
        }
    }
}
