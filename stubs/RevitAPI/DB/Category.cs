// Stand-in for Revit's Autodesk.Revit.DB.Category: a built-in category or a subcategory, with its id, name and type.
using System;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    public class Category
    {
        private readonly Document _document;

        internal Category(Document document, BuiltInCategory builtInCategory)
        {
            _document = document;
            Id = new ElementId(builtInCategory);
            BuiltInCategory = builtInCategory;
            Name = NameOf(builtInCategory);
            CategoryType = TypeOf(builtInCategory);
        }

        internal Category(Document document, ElementId id, string name, Category parent)
        {
            _document = document;
            Id = id;
            BuiltInCategory = BuiltInCategory.INVALID;
            Name = name;
            Parent = parent;
            CategoryType = parent?.CategoryType ?? CategoryType.Model;
        }

        public ElementId Id { get; }

        public string Name { get; internal set; }

        public BuiltInCategory BuiltInCategory { get; }

        public CategoryType CategoryType { get; }

        public Category Parent { get; }

        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();

        public bool AllowsBoundParameters => Parent == null && (CategoryType == CategoryType.Model || IsTagCategory);

        public bool IsTagCategory => BuiltInCategory.ToString().EndsWith("Tags", StringComparison.Ordinal);

        public bool CanAddSubcategory => Parent == null;

        public bool IsValid => true;

        public static Category GetCategory(Document document, BuiltInCategory categoryId) =>
            document?.Settings.Categories.FindById(new ElementId(categoryId));

        public static Category GetCategory(Document document, ElementId categoryId) =>
            document?.Settings.Categories.FindById(categoryId);

        private static string NameOf(BuiltInCategory builtInCategory)
        {
            string name = builtInCategory.ToString();
            if (name.StartsWith("OST_", StringComparison.Ordinal)) name = name.Substring(4);
            name = name.Replace('_', ' ');
            return Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
        }

        private static CategoryType TypeOf(BuiltInCategory builtInCategory)
        {
            switch (builtInCategory)
            {
                case BuiltInCategory.INVALID:
                    return CategoryType.Invalid;
                case BuiltInCategory.OST_Dimensions:
                case BuiltInCategory.OST_GenericAnnotation:
                case BuiltInCategory.OST_Grids:
                case BuiltInCategory.OST_Levels:
                case BuiltInCategory.OST_CLines:
                case BuiltInCategory.OST_TitleBlocks:
                case BuiltInCategory.OST_Viewports:
                case BuiltInCategory.OST_ScheduleGraphics:
                    return CategoryType.Annotation;
                case BuiltInCategory.OST_Views:
                case BuiltInCategory.OST_Sheets:
                    return CategoryType.Internal;
            }
            return builtInCategory.ToString().EndsWith("Tags", StringComparison.Ordinal) ? CategoryType.Annotation : CategoryType.Model;
        }
    }
}
