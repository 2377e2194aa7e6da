// Stand-in for Revit's Autodesk.Revit.DB.ViewDrafting: a drafting view, made from a drafting view family type.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewDrafting : View
    {
        internal ViewDrafting() { ViewType = ViewType.DraftingView; }

        /// <summary>
        /// A new drafting view named "Drafting 1", "Drafting 2"... like Revit's default names.
        /// </summary>
        public static ViewDrafting Create(Document document, ElementId viewFamilyTypeId)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.Drafting)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view family type is not a drafting view type.", nameof(viewFamilyTypeId));
            var view = new ViewDrafting();
            view.SetTypeIdInternal(viewFamilyTypeId);
            int n = 1;
            while (document.AllElements.OfType<View>().Any(v => v.Name == "Drafting " + n)) n++;
            view.SetNameInternal("Drafting " + n);
            return document.AddElement(view);
        }
    }
}
