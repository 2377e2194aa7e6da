/*
 * Removes the content that was generated into a view from Excel data, returning true on success or
 * false if any step throws. It first deletes the table elements recorded in the view's settings.
 * It falls back only when there are no such records or that deletion reports false. The fallback
 * deletes groups in the view named like the view or, if none match, the view's curve elements,
 * text notes and filled regions in one call. It then deletes every group type in the document with
 * that name.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.StorageClasses;
using BrinoNo.Revit.Excel2R.Models;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Excel2R.Providers.Views
{
    public class ViewCleanupProvider : IValueProvider<ViewAndSettings, bool>
    {
        private DocumentContainer _docH;

        public ViewCleanupProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public bool Provide(ViewAndSettings viewAndSettings)
        {
            try
            {
                // Stays false when there are no recorded table elements, which forces the fallback
                // branch below.
                bool tablesHaveBeenDeleted = false;
                if (!CollectionUtils.IsNullOrEmptyIList(viewAndSettings.Settings?.ViewTableElements))
                {
                    tablesHaveBeenDeleted = ElementIdAndGuid.DeleteElementsByOwnerView(_docH.Doc, 
                        viewAndSettings.V.Id, viewAndSettings.Settings?.ViewTableElements);
                }

                // The null-conditional on Settings lets a view with no settings data go straight
                // to the fallback instead of throwing.
                if (CollectionUtils.IsNullOrEmptyIList(viewAndSettings.Settings?.ViewTableElements) ||
                    !tablesHaveBeenDeleted)
                {
                    // A matching group is treated as the whole generated content, so the
                    // loose-element sweep is skipped when one was deleted.
                    var viewGroupIsDeleted = DeleteViewGroupIfAny(viewAndSettings);
                    if (!viewGroupIsDeleted)
                    {
                        // Curves, notes and regions are gathered into one set so they are deleted
                        // together in a single DeleteElement call; the set may end up empty.
                        ElementSet eSet = new ElementSet();

                        List<CurveElement> curveElements =
                            CollectorUtils.GetElements<CurveElement>(_docH.Doc, viewAndSettings.V.Id);
                        if (!CollectionUtils.IsNullOrEmptyIList(curveElements))
                        {
                            foreach (CurveElement curveElement in curveElements)
                            {
                                if (curveElement != null)
                                {
                                    eSet.Insert(curveElement);
                                }
                            }
                        }

                        List<TextNote> textNotes = CollectorUtils.GetElements<TextNote>(_docH.Doc, viewAndSettings.V.Id);
                        if (!CollectionUtils.IsNullOrEmptyIList(textNotes))
                        {
                            foreach (TextNote textNote in textNotes)
                            {
                                if (textNote != null)
                                {
                                    eSet.Insert(textNote);
                                }
                            }
                        }

                        // Collecting filled regions is isolated so that an exception there is
                        // swallowed and the curves and notes are still deleted.
                        try
                        {
                            List<FilledRegion> filledRegions = CollectorUtils.GetElements<FilledRegion>(_docH.Doc, viewAndSettings.V.Id);
                            if (!CollectionUtils.IsNullOrEmptyIList(filledRegions))
                            {
                                foreach (FilledRegion filledRegion in filledRegions)
                                {
                                    if (filledRegion != null)
                                    {
                                        eSet.Insert(filledRegion);
                                    }
                                }
                            }
                        }
                        catch
                        {
                            //Надо для совместимости с 2019ым
                        }


                        DocumentUtils.DeleteElement(_docH.Doc, eSet);
                    }

                    // Runs whether or not a group instance was found. The match is by name across
                    // the whole document, so any group type named exactly like the view is deleted
                    // even if it was placed elsewhere.
                    var groups = CollectorUtils.GetElementTypesOfClass(_docH.Doc, typeof(GroupType));
                    if (!CollectionUtils.IsNullOrEmptyIList(groups))
                    {
                        foreach (var t in groups)
                        {
                            if (t != null)
                            {
                                if (t.Name == viewAndSettings.Name)
                                {
                                    DocumentUtils.DeleteElement(_docH.Doc, t);
                                }
                            }
                        }
                    }
                }
                // Also reached when the recorded table elements were deleted and nothing else was
                // touched.
                return true;
            }
            catch
            {
                // Deletions done before the exception are not undone here.
                return false;
            }
        }

        /// <summary>
        /// Works on the view's own Document rather than the container. Every group in the view
        /// whose name equals the view name, case-sensitive, is deleted. It returns true if at least
        /// one matched.
        /// </summary>
        public static bool DeleteViewGroupIfAny(ViewAndSettings viewAndSettings)
        {
            bool viewGroupIsDeleted = false;
            var groupInView = CollectorUtils.GetElements<Group>(viewAndSettings.V.Document, viewAndSettings.V.Id);
            if (!CollectionUtils.IsNullOrEmptyIList(groupInView))
            {
                foreach (var t in groupInView)
                {
                    if (t.Name == viewAndSettings.Name)
                    {
                        viewGroupIsDeleted = true;
                        DocumentUtils.DeleteElement(viewAndSettings.V.Document, t);
                    }
                }
            }

            return viewGroupIsDeleted;
        }
    }
}
