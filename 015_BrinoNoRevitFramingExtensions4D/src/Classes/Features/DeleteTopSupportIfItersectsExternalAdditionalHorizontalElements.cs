/*
 * Removes top support headers that intersect external additional elements by passing each given
 * element to the shared overlay manager on OpeningUpdater; a null collection is ignored.
 */
using System.Collections.Generic;
using BrinoNo.CollectionExtensions;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Features;

public class DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements
{
    public void Delete(IEnumerable<FamilyInstance> ridges)
    {
        if (ridges == null) return;
        ridges.ForEachExt(Delete);
    }

    private void Delete(FamilyInstance ridge)
    {
        // No-op without a manager.
        OpeningUpdater.OverlayManagerSingelton?.DeleteTopSupportHeadersIfIntersectsExternalAdditionalElement(ridge);
    }
}
