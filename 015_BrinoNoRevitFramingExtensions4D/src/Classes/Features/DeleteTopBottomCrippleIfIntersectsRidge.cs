/*
 * Removes top and bottom cripples that intersect the given ridges by handing each ridge to the
 * overlay manager held statically on OpeningUpdater.
 */
using System.Collections.Generic;
using BrinoNo.CollectionExtensions;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Features;

public class DeleteTopBottomCrippleIfIntersectsRidge
{
    public void Delete(IEnumerable<FamilyInstance> ridges)
    {
        if (ridges == null) return;
        ridges.ForEachExt(Delete);
    }

    public void Delete(FamilyInstance ridge)
    {
        // Skipped when no manager is set.
        OpeningUpdater.OverlayManagerSingelton?.DeleteIntersectingTopBottomCripples(ridge);
    }
}
