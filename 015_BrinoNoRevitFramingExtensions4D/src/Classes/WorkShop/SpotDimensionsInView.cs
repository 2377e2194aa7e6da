/*
 * Keeps the spot dimensions placed in a view so they can later be removed from a Revit document by
 * each one's unique id.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using System.Collections.Generic;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class SpotDimensionsInView
    {
        public List<SpotDimensionInstance> SpotDimensions { get; set; } = new List<SpotDimensionInstance>();

        public SpotDimensionsInView() { }

        //Deletes the created spot dimension instances
        public void Delete(Document doc)
        {
            try
            {
                // Any exception from a deletion ends the loop, so later entries stay in the
                // document, and the exception is then discarded.
                SpotDimensions?.ForEach(x => DocumentUtils.DeleteElement(doc, x.SpotDimension?.Uid));
            }
            catch { }
        }

    }
}
