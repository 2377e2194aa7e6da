/*
 * Assigns sort marks to structural framing elements, connection details and assembly parts. Each
 * element is first stamped with its host's mark, and the filtered list is then passed to an
 * XML-configured sort-mark routine. SortMarkFramingAndPart picks the config file by sort type,
 * collects every project frame grouped by host and runs SortMarkFramingElements. When connections
 * are not being sorted, it then runs a second pass over assembly parts with a parts config. A
 * shared progress window is checked between stages so the user can cancel, and it is hidden
 * whichever way the method exits.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Selection;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.ElementAttaching.Model;
using Ac.ProgressBar;
using BrinoNo.Revit.Extentions.InsertElements;
using BrinoNo.CollectionExtensions;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public static class FramingSortMarkUtils
    {
        public enum FrameSortType { ById, ByMark, ByAssemblyName }

        /// <summary>
        /// Stamps the host mark into FM HostMemberSortMark, then calls FrameMarker's sort-mark, cut
        /// and volume update on the same element, in that order.
        /// </summary>
        public static void SetHostMemberSortMark(string mark, Element beam)
        {
            SetFMHostMemberSortMark(mark, beam);
            Framing.FramingServices.Mark.FrameMarker.SetSortMarkCutAndVolumeForFrameElement(beam);
        }

        public static void SetFMHostMemberSortMark(string mark, Element beam)
        {
            beam.SetParameterValue("FM HostMemberSortMark", mark);
        }

        /// <summary>
        /// Returns Cancelled if the user cancels in the framing stage and Failed if that stage
        /// throws. It returns Succeeded otherwise, including when the parts stage throws, because
        /// that stage's exceptions are caught and ignored.
        /// </summary>
        public static Result SortMarkFramingAndPart(Document doc, string libraryPath, FrameSortType sortType, bool strConnections, string caption, List<Type> validFrameHostTypes)
        {
            try
            {
                var xmlPaths = new List<string>();
                Progress.Show(caption, true);
                Progress.ShowCancelButton();

                // Declared outside the first try because GetAllFrameElements fills it there and
                // the parts stage below reads it.
                List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost = new List<Tuple<FramingHost, List<Part>>>();
                try
                {
                    // Exactly one config path is added: ById and ByAssemblyName each have their
                    // own file, and every other value, meaning ByMark, falls to the default file.
                    if (sortType == FrameSortType.ById)
                    {
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByID.xml"));
                    }
                    else if (sortType == FrameSortType.ByAssemblyName)
                    {
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByAN.xml"));
                    }
                    else
                    {
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml"));
                    }
                    // Only the status text depends on the mode here; the actual category split
                    // happens in SortMarkFramingElements.
                    if (strConnections)
                    {
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameDetails"));
                    }
                    else
                    {
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameElements"));
                    }

                    List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>>();
                    // A single collection call yields the flat element list plus two out lists:
                    // instances grouped by host for the framing pass, and parts grouped by host
                    // for the parts pass.
                    List<Element> allFrameElementsInProject = AllProjectFrames.GetAllFrameElements(doc, out allFramesElementsByHost, out allFramesPartsByHost).Cast<Element>().ToList();

                    if (SortMarkFramingElements(doc, strConnections, allFrameElementsInProject, allFramesElementsByHost, xmlPaths) == Result.Cancelled)
                        return Result.Cancelled;
                }
                catch { return Result.Failed; }


                try
                {
                    // The parts pass runs only when framing, not connections, is being sorted.
                    if (!strConnections)
                    {
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameAssemblyParts"));
                        if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
                        List<Element> allFrameElementsInProject = new List<Element>();
                        foreach (Tuple<FramingHost, List<Part>> framePartsByHost in allFramesPartsByHost)
                        {
                            allFrameElementsInProject.AddRange(framePartsByHost.Item2);
                            // Every part under a host receives the mark of that host's ParentHost
                            // element, the same mark its framing members got.
                            string hostMark = ((Element)framePartsByHost.Item1.ParentHost).GetMark();
                            foreach (Part part in framePartsByHost.Item2)
                            {
                                SetHostMemberSortMark(hostMark, part);
                            }
                        }
                        if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
                        // Regenerates after all the parameter writes and before the sort reads the
                        // parts.
                        DocumentRefreshUtils.RegenerateDocument(doc);
                        // The framing config is replaced, not extended, so the parts sort uses
                        // only the parts config.
                        xmlPaths = new List<string>();
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Parts-FM SortMark.xml"));
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameAssemblyParts"));
                        // A part listed under two hosts is kept once; for example, ids 10, 10 and
                        // 12 become 10 and 12.
                        allFrameElementsInProject = allFrameElementsInProject.DistinctByExt(x => x.Id.IntegerValue).ToList();
                        FilterOutZeroVolumeElements(ref allFrameElementsInProject);

                        SortMarkHellper.SortMarkByXml(doc, xmlPaths, allFrameElementsInProject);
                    }
                }
                catch
                {

                }

            }
            finally
            {
                // Runs on every exit path, including the early Cancelled and Failed returns.
                if (Progress.IsShown)
                    Progress.Hide(true);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Filters the list to the requested category, stamps host marks on matching instances, and
        /// in connection mode also pulls in inserted details. It then regenerates and commits the
        /// global transaction before sorting by XML. Cancellation is checked before the work,
        /// between hosts and after the sort.
        /// </summary>
        private static Result SortMarkFramingElements(Document doc, bool strConnections, List<Element> allFrameElementsInProject, List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost, List<string> xmlPaths)
        {
            if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;

            // Filters once on the top-level list, then again after expanding to lowest-level
            // subcomponents, since that expansion can bring in other categories. If the expansion
            // throws, the list from the first filter is kept.
            FilterOutNeeded(strConnections, allFrameElementsInProject);
            try
            {
                allFrameElementsInProject = allFrameElementsInProject.GetAllLowestLevelSubcomonents();
                FilterOutNeeded(strConnections, allFrameElementsInProject);
            }
            catch { }

            try
            {
                foreach (Tuple<FramingHost, List<FamilyInstance>> frameElementsByHost in allFramesElementsByHost)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
                    // The null-conditional lets a null host through to GetMark; any exception it
                    // raises is caught by the surrounding try.
                    string mark = ((Element)frameElementsByHost.Item1?.ParentHost).GetMark();
                    foreach (FamilyInstance fi in frameElementsByHost.Item2)
                    {
                        // A failure on one instance skips its remaining steps and moves on to the
                        // next instance.
                        try
                        {
                            // The host mark is written only on instances of the category being
                            // sorted: structural connections in connection mode, structural
                            // framing otherwise.
                            if ((strConnections && fi.IsElementOfCategory(BuiltInCategory.OST_StructConnections)) ||
                                (!strConnections && fi.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming)))
                            {
                                SetHostMemberSortMark(mark, fi);
                            }
                            // In connection mode, the elements inserted into each instance are
                            // expanded, filtered to connections, added to the sort list and
                            // stamped with the same host mark.
                            if (strConnections)
                            {
                                List<Element> innerDetailElements = fi.GetInsertedElements();
                                innerDetailElements = innerDetailElements.GetAllLowestLevelSubcomonents();
                                FilterOutNeeded(strConnections, innerDetailElements);

                                allFrameElementsInProject.AddRange(innerDetailElements);
                                innerDetailElements.ForEach(x => SetHostMemberSortMark(mark, x));
                            }

                        }
                        catch { }
                    }
                }

                DocumentRefreshUtils.RegenerateDocument(doc);
                // The commit comes after regeneration and sits inside the same try, so a failure
                // in either is ignored and sorting still proceeds.
                GlobalTransaction.CommitTransactionWallPlus();
            }
            catch { }

            if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
            Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameElements"));
            // Zero-volume elements are dropped before sorting, but structural connections are kept
            // whatever their volume.
            FilterOutZeroVolumeElements(ref allFrameElementsInProject);

            SortMarkHellper.SortMarkByXml(doc, xmlPaths, allFrameElementsInProject.ToList());
            if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
            return Result.Succeeded;
        }

        private static void FilterOutZeroVolumeElements(ref List<Element> allFrameElementsInProject)
        {
            // For example, a zero-volume framing beam is removed, while a zero-volume connection
            // stays.
            allFrameElementsInProject = allFrameElementsInProject.Where(x => x.IsNonZeroVolume()
                                        || x.IsElementOfCategory(BuiltInCategory.OST_StructConnections)).ToList();
        }

        private static void FilterOutNeeded(bool strConnections, List<Element> allFrameElementsInProject)
        {
            // Null entries are removed first because the category checks below dereference each
            // element.
            allFrameElementsInProject.RemoveAll(x => x == null);
            // Keeps only structural connections in connection mode and only structural framing
            // otherwise; the connection filter ignores exceptions.
            if (strConnections)
            {
                try
                {
                    allFrameElementsInProject.RemoveAll(x => x.Category.Id.IntegerValue != (int)BuiltInCategory.OST_StructConnections);
                }
                catch { }
            }
            else
            {
                allFrameElementsInProject.RemoveAll(x => x.Category.Id.IntegerValue != (int)BuiltInCategory.OST_StructuralFraming);
            }
            allFrameElementsInProject = allFrameElementsInProject.Distinct().ToList();
        }
    }
}
