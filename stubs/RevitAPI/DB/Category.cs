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

        /// <summary>
        /// Revit keeps this per category; this stub derives it, true only for top-level model
        /// categories and for those whose enum name ends in Tags.
        /// </summary>
        public bool AllowsBoundParameters => Parent == null && (CategoryType == CategoryType.Model || IsTagCategory);

        public bool IsTagCategory => BuiltInCategory.ToString().EndsWith("Tags", StringComparison.Ordinal);

        private Color _lineColor = new Color(0, 0, 0);
        private readonly System.Collections.Generic.Dictionary<GraphicsStyleType, int> _lineWeights = new System.Collections.Generic.Dictionary<GraphicsStyleType, int>();
        private readonly System.Collections.Generic.Dictionary<GraphicsStyleType, ElementId> _linePatterns = new System.Collections.Generic.Dictionary<GraphicsStyleType, ElementId>();

        public Color LineColor
        {
            get => _lineColor;
            set
            {
                _document?.CheckModifiable();
                Color old = _lineColor;
                _lineColor = value;
                _document?.RecordUndo(() => _lineColor = old);
            }
        }

        public void SetLineWeight(int lineWeight, GraphicsStyleType graphicsStyleType)
        {
            _document?.CheckModifiable();
            if (lineWeight < 1 || lineWeight > 16) throw new Autodesk.Revit.Exceptions.ArgumentException("The line weight must be between 1 and 16.", nameof(lineWeight));
            bool had = _lineWeights.TryGetValue(graphicsStyleType, out int old);
            _lineWeights[graphicsStyleType] = lineWeight;
            _document?.RecordUndo(() => { if (had) _lineWeights[graphicsStyleType] = old; else _lineWeights.Remove(graphicsStyleType); });
        }

        public void SetLinePatternId(ElementId linePatternId, GraphicsStyleType graphicsStyleType)
        {
            _document?.CheckModifiable();
            bool had = _linePatterns.TryGetValue(graphicsStyleType, out ElementId old);
            _linePatterns[graphicsStyleType] = linePatternId ?? LinePatternElement.GetSolidPatternId();
            _document?.RecordUndo(() => { if (had) _linePatterns[graphicsStyleType] = old; else _linePatterns.Remove(graphicsStyleType); });
        }

        /// <summary>
        /// The graphics style element of a subcategory, made with the subcategory.
        /// </summary>
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType graphicsStyleType) =>
            _document == null ? null : System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<GraphicsStyle>(_document.AllElements),
                g => g.GraphicsStyleCategory == this && g.GraphicsStyleType == graphicsStyleType);

        public static Category GetCategory(Document document, BuiltInCategory categoryId) =>
            document?.Settings.Categories.FindById(new ElementId(categoryId));

        public static Category GetCategory(Document document, ElementId categoryId) =>
            document?.Settings.Categories.FindById(categoryId);

        /// <summary>
        /// Revit gives its own display names; this stub builds them from the enum member, dropping
        /// OST_, turning underscores into spaces and spacing lower-to-upper joins, so
        /// OST_GenericAnnotation gives Generic Annotation.
        /// </summary>
        private static string NameOf(BuiltInCategory builtInCategory)
        {
            string name = builtInCategory.ToString();
            if (name.StartsWith("OST_", StringComparison.Ordinal)) name = name.Substring(4);
            name = name.Replace('_', ' ');
            return Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
        }

        private static CategoryType TypeOf(BuiltInCategory builtInCategory)
        {
            // Revit records each category's type; this stub uses a fixed list, with other names
            // ending in Tags as Annotation and the rest as Model.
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
