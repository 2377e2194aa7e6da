using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.Views
{
    /// <summary>
    /// Creates a new drafting view of the document's first drafting view type; null when the
    /// document has none. Needs an open transaction.
    /// </summary>
    public class NewDraftingViewProvider : IValueProvider<Document, View>
    {
        public View Provide(Document doc)
        {
            var draftingType = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .FirstOrDefault(x => x.ViewFamily == ViewFamily.Drafting);
            if (draftingType == null)
            {
                return null;
            }
            return ViewDrafting.Create(doc, draftingType.Id);
        }
    }
}
