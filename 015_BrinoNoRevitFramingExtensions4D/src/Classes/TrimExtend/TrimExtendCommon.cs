/*
 * Asks the user to pick one line-based structural framing element for extending. It returns the
 * pick as a FamilyInstance, or null when the pick is not one, and hands back the clicked point.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using BrinoNo.ElementUtils;
using Ac.Mui;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public static class TrimExtendCommon
    {
        public static FamilyInstance GetElementToExtend(UIDocument uiDoc, out XYZ clickedPoint)
        {
            var filter = new LineBasedStrFramingFilter();
            return SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, 
                Localization.GetString("messageSelectelementToExtend"), out clickedPoint) as FamilyInstance;
        }
    }
}
