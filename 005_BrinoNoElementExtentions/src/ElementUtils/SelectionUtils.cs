using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// Reading and setting the user's selection, and prompting for picks; a cancelled pick gives
    /// null.
    /// </summary>
    public static class SelectionUtils
    {
        public static List<Element> GetSelectionElements(UIDocument uiDoc)
        {
            return uiDoc.Selection.GetElementIds().Select(id => uiDoc.Document.GetElement(id)).Where(e => e != null).ToList();
        }

        public static void ClearSelection(this UIDocument uiDoc)
        {
            uiDoc.Selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>
        /// Selects the elements; without replace they are added to the current selection.
        /// </summary>
        public static void SelectElements(UIDocument uiDoc, List<ElementId> elementIds, bool replace)
        {
            var ids = replace ? new List<ElementId>() : uiDoc.Selection.GetElementIds().ToList();
            ids.AddRange(elementIds.Where(id => !ids.Contains(id)));
            uiDoc.Selection.SetElementIds(ids);
        }

        public static XYZ PromptUserToPickPoint(UIDocument uiDoc, string prompt)
        {
            try
            {
                return uiDoc.Selection.PickPoint(prompt);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        public static Element PromptUserToSelectInModel(UIApplication uiApp, ObjectType objectType, ISelectionFilter filter, string prompt)
        {
            try
            {
                Reference reference = uiApp.ActiveUIDocument.Selection.PickObject(objectType, filter, prompt);
                return reference == null ? null : uiApp.ActiveUIDocument.Document.GetElement(reference.ElementId);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Selects the elements; without replace they are added to the current selection.
        /// </summary>
        public static void SelectElements(UIDocument uiDoc, List<Element> elements, bool replace)
        {
            SelectElements(uiDoc, (elements ?? new List<Element>()).Where(e => e != null).Select(e => e.Id).ToList(), replace);
        }

        /// <summary>
        /// The user frames elements with a rectangle; they become the selection. False when the
        /// user cancels.
        /// </summary>
        public static bool WindowSelect(UIDocument uiDoc, string prompt)
        {
            try
            {
                IList<Element> elements = uiDoc.Selection.PickElementsByRectangle(prompt);
                uiDoc.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
                return true;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return false;
            }
        }

        /// <summary>
        /// Lets the user pick one element (e.g. to look at the view) and selects it; null on Esc.
        /// </summary>
        public static Element PickOne(UIDocument uiDoc)
        {
            try
            {
                Reference reference = uiDoc.Selection.PickObject(ObjectType.Element);
                uiDoc.Selection.SetElementIds(new List<ElementId> { reference.ElementId });
                return uiDoc.Document.GetElement(reference.ElementId);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// As PromptUserToSelectInModel; clickedPoint is where the element was clicked (null when
        /// the pick was cancelled).
        /// </summary>
        public static Element PromptUserToSelectInModel(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string prompt, out XYZ clickedPoint)
        {
            clickedPoint = null;
            try
            {
                Reference reference = uiDoc.Selection.PickObject(objectType, filter, prompt);
                clickedPoint = reference?.GlobalPoint;
                return reference == null ? null : uiDoc.Document.GetElement(reference.ElementId);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// The planar face the user picks; null when the pick is cancelled or the face is curved.
        /// </summary>
        public static PlanarFace PromptToSelectPlanarFace(UIDocument uiDoc, string prompt)
        {
            try
            {
                Reference reference = uiDoc.Selection.PickObject(ObjectType.Face, prompt);
                return uiDoc.Document.GetElement(reference)?.GetGeometryObjectFromReference(reference) as PlanarFace;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// As PromptUserToSelectInModel; cancelled tells whether the user pressed Esc.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIApplication uiApp, ObjectType objectType, ISelectionFilter filter, string prompt, out bool cancelled)
        {
            try
            {
                Reference reference = uiApp.ActiveUIDocument.Selection.PickObject(objectType, filter, prompt);
                cancelled = false;
                return reference == null ? null : uiApp.ActiveUIDocument.Document.GetElement(reference.ElementId);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                cancelled = true;
                return null;
            }
        }

        /// <summary>
        /// True when the selection holds elements of more than one category.
        /// </summary>
        public static bool IsMultipleCategoriesSelected(UIApplication uiApp)
        {
            return GetSelectionElements(uiApp.ActiveUIDocument).Where(e => e.Category != null).Select(e => e.Category.Id).Distinct().Count() > 1;
        }

        /// <summary>
        /// The selected elements of one category.
        /// </summary>
        public static List<Element> GetElementsSelected(UIApplication uiApp, BuiltInCategory category)
        {
            return GetSelectionElements(uiApp.ActiveUIDocument).Where(e => e.Category != null && e.Category.Id.IntegerValue == (int)category).ToList();
        }

        /// <summary>
        /// As PromptUserToSelectInModel; with selectPicked the picked element becomes the selection.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIApplication uiApp, ObjectType objectType, ISelectionFilter filter, string prompt, bool selectPicked)
        {
            Element element = PromptUserToSelectInModel(uiApp, objectType, filter, prompt);
            if (element != null && selectPicked) SelectElements(uiApp.ActiveUIDocument, new List<ElementId> { element.Id }, true);
            return element;
        }

        /// <summary>
        /// The selected elements the filter allows.
        /// </summary>
        public static List<Element> GetElementsFromSelection(UIDocument uiDoc, ISelectionFilter filter)
        {
            return GetSelectionElements(uiDoc).Where(e => filter == null || filter.AllowElement(e)).ToList();
        }
    }
}
