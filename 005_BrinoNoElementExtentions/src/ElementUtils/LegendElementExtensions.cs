using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// Extensions for tools that copy, hide and fill elements drawn in views.
    /// </summary>
    public static class LegendElementExtensions
    {
        /// <summary>
        /// 0 for an element of its own, one more for each family instance it is nested in.
        /// </summary>
        public static int GetNestLevel(this Element element)
        {
            int level = 0;
            for (var instance = element as FamilyInstance; instance?.Host is FamilyInstance host; instance = host)
                level++;
            return level;
        }

        /// <summary>
        /// Writes the values of the source's writable parameters into the same-named parameters of
        /// the target.
        /// </summary>
        public static void CopyAllInstanceParameters(this Element source, Element target, bool skipEmpty, bool skipBuiltIn, bool skipShared)
        {
            foreach (Parameter parameter in source.GetOrderedParameters())
            {
                if (skipEmpty && !parameter.HasValue) continue;
                if (skipShared && parameter.IsShared) continue;
                if (skipBuiltIn && parameter.Definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID) continue;
                Parameter to = target.LookupParameter(parameter.Definition.Name);
                if (to == null || to.IsReadOnly || to.StorageType != parameter.StorageType) continue;
                ParameterUtilsAc.SetParameterValue(to, ParameterUtilsAc.GetParameterValue(parameter));
            }
        }

        /// <summary>
        /// Writes the source's parameter values into the target's same-named parameters, whether
        /// the target holds them itself or through its type.
        /// </summary>
        public static void CopyAllInstanceOrTypeParameters(this Element source, Element target)
        {
            foreach (Parameter parameter in source.GetOrderedParameters().Where(p => p.HasValue))
            {
                Parameter to = ParameterUtilsAc.GetParameter_InstanceOrType(target, parameter.Definition.Name);
                if (to == null || to.IsReadOnly || to.StorageType != parameter.StorageType) continue;
                ParameterUtilsAc.SetParameterValue(to, ParameterUtilsAc.GetParameterValue(parameter));
            }
        }

        /// <summary>
        /// Makes the note as wide as its longest line, at 2.5 mm a character.
        /// </summary>
        public static void FixWidthToFit(this TextNote note)
        {
            int longest = (note.Text ?? string.Empty).Split('\n').Select(l => l.TrimEnd('\r').Length).DefaultIfEmpty(0).Max();
            note.Width = System.Math.Max(longest, 1) * 2.5 / 304.8;
        }

        public static void HideElement(this View view, Element element)
        {
            if (element != null && !view.IsElementHidden(element.Id))
                view.HideElements(new List<ElementId> { element.Id });
        }

        public static View DuplicateWithDetailing(this View view) => ViewUtils.DuplicateWithDetailing(view);

        /// <summary>
        /// count members in all, the given elements being the first, each step translation
        /// further; the copies are returned in order. groupAndAssociate is not kept: the copies
        /// are plain elements.
        /// </summary>
        public static List<Element> ArrayWithoutAssociate(this Document document, List<Element> elements, int count, bool groupAndAssociate, XYZ translation, View view)
        {
            ICollection<ElementId> ids = LinearArray.ArrayElementsWithoutAssociation(document, view, elements.Select(e => e.Id).ToList(), count, translation, ArrayAnchorMember.Second);
            return ids.Select(document.GetElement).ToList();
        }

        public static List<Element> ArrayWithoutAssociate(this View view, List<Element> elements, int count, bool groupAndAssociate, XYZ translation) =>
            view.Document.ArrayWithoutAssociate(elements, count, groupAndAssociate, translation, view);

        public static bool Move(this Document document, Element element, XYZ translation) =>
            TransformationUtils.Move(document, element, translation);

        public static List<Document> GetAllDocuments(this Document document) => DocumentUtils.GetAllDocuments(document);

        public static FamilySymbol GetFamilySymbolBySymbolNameFamilyNameAndCategory(this Document document, string symbolName, string familyName, Category category)
        {
            return new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.Name == symbolName && s.FamilyName == familyName && (category == null || s.Category?.Id == category.Id));
        }

        public static List<Element> GetElementTypesOfClass(this Document document, Type elementClass)
        {
            return new FilteredElementCollector(document).WhereElementIsElementType().Where(elementClass.IsInstanceOfType).ToList();
        }

        public static ICollection<ElementId> DeleteElement(this Document document, ElementSet elements) => DocumentUtils.DeleteElement(document, elements);
    }
}
