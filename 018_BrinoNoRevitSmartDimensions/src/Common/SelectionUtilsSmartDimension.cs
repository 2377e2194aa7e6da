/*
 * Reads dimensions from the Revit UI in two ways: by filtering the current selection down to
 * Dimension elements, or by asking the user to pick one dimension through a selection filter. Both
 * methods are static and work from the UIApplication's active document. The first always returns a
 * list, which may be empty. The second returns null when nothing usable is picked.
 */
using System;
using System.Collections.Generic;
using Ac.Gui.Controls;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.SmartDimensions.Common.Filters;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.Revit.SmartDimensions.Common
{
    public class SelectionUtilsSmartDimension
    {
        /// <summary>
        /// Look for user selection
        /// </summary>
        /// <param name="uiApp"></param>
        /// <returns>List of dimensions</returns>
        public static List<Dimension> GetUserSelectedDimensions(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            UIDocument uiDoc = new UIDocument(doc);
            List<Dimension> selectDimensions = new List<Dimension>();

            // Elements of any other type are dropped by the as-cast below, so a selection holding
            // only walls gives an empty list.
            List<Element> selectedElements = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (!CollectionUtils.IsNullOrEmptyIList(selectedElements))
            {
                foreach (Element el in selectedElements)
                {
                    var dimension = el as Dimension;

                    if (dimension != null)
                    {
                        selectDimensions.Add(dimension);
                    }
                }
            }

            return selectDimensions;
        }


        /// <summary>
        /// Manual dimensioning mode - pick with mouse.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <returns></returns>
        public static Dimension PromptUserToSelectDimension(UIApplication uiApp)
        {
            DimensionLineSelectionFilter filter = new DimensionLineSelectionFilter();

            string infoPrompt = Ac.Mui.Localization.GetString("messagePickDimension");

            // Pick dimension
            try
            {
                // PickObject blocks until the user clicks an element that passes the filter, or
                // cancels. Cancelling throws, and the catch below turns that, like any other
                // failure, into a null result.
                var dimensionReference = uiApp.ActiveUIDocument.Selection.PickObject(
                    ObjectType.Element, filter, infoPrompt);

                if (dimensionReference != null)
                {
                    Element dimensionElement = uiApp.ActiveUIDocument.Document.GetElement(dimensionReference);

                    if (dimensionElement != null)
                    {
                        // The as-cast yields null if the picked element is not a Dimension, so the
                        // caller gets null in that case too.
                        return dimensionElement as Dimension;
                    }
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }
    }
}
