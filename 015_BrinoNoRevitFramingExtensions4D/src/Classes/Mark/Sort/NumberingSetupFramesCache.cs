/*
 * Lazily collects and caches, for numbering setup, the project's frames, frame elements, parts
 * grouped by host, and project details. Each property runs its collector on first read and returns
 * the stored result afterwards. Reading element lists calls InitAllFrames through
 * AllFramesInProject, and reading parts runs the element collection through
 * AllFramesElementsByHost, so one read can trigger all three stages in order.
 * NumberingSetupSingleFrame overrides the frame and element stages to describe one frame manager's
 * frame and leaves parts and details collection to the base.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Selection;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.Extentions.InsertElements;
using BrinoNo.ElementUtils;
using BrinoNo.CollectionExtensions;


namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class NumberingSetupFramesCache
    {
        /// <summary>
        /// Fields are filled in groups by the Init methods through out parameters; null means the
        /// group has not been collected yet.
        /// </summary>
        protected List<Element> _allFrameElementsInProject;
        protected List<Tuple<FramingHost, List<Part>>> _allFramesPartsByHost;
        protected List<Tuple<FramingHost, List<FamilyInstance>>> _allFramesElementsByHost;

        protected List<WallAndFrames> _allFramesByHost;
        protected List<Element> _allFrameHostsInProjectEvenNotFramed;

        protected List<TotalFrame> _allFramesInProject;
        protected readonly Document _doc;
        private List<Element> _allProjectDetails;

        /// <summary>
        /// Returns a new list on each read, so changes to it leave the cache alone; the other
        /// properties hand out the cached list itself.
        /// </summary>
        public List<Element> AllFrameElementsInProject { get { if (_allFrameElementsInProject == null) InitAllElementsAndHostWithElementsPairs(); return _allFrameElementsInProject.ToList(); } }
        /// <summary>
        /// Parts are looked up from the hosts in the element pairs, so the element collection runs
        /// first if needed.
        /// </summary>
        public List<Tuple<FramingHost, List<Part>>> AllFramesPartsByHost { get { if (_allFramesPartsByHost == null) _allFramesPartsByHost = InitFrameHostsAndParts(); return _allFramesPartsByHost; } }
        public List<Tuple<FramingHost, List<FamilyInstance>>> AllFramesElementsByHost { get { if (_allFramesElementsByHost == null) InitAllElementsAndHostWithElementsPairs(); return _allFramesElementsByHost; } }
        /// <summary>
        /// A single InitAllFrames call fills this and the next two properties together.
        /// </summary>
        public List<TotalFrame> AllFramesInProject { get { if (_allFramesInProject == null) InitAllFrames(); return _allFramesInProject; } }
        public List<WallAndFrames> AllFramesByHost { get { if (_allFramesByHost == null) InitAllFrames(); return _allFramesByHost; } }
        public List<Element> AllFrameHostsInProjectEvenNotFramed { get { if (_allFrameHostsInProjectEvenNotFramed == null) InitAllFrames(); return _allFrameHostsInProjectEvenNotFramed; } }
        public List<Element> AllProjectDetails
        {
            get
            {
                if (_allProjectDetails == null) _allProjectDetails = new ProjectDetailsCollector().GetAllProjectDetails(_doc).ToList();
                return _allProjectDetails;
            }
            // Assigning a list replaces the cached details; assigning null makes the next read
            // collect them again.
            set { _allProjectDetails = value; }
        }
        public NumberingSetupFramesCache(Document doc)
        {
            this._doc = doc;
        }

        protected virtual void InitAllFrames()
        {
            ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrames"));
            _allFramesByHost = AllProjectFrames.GetAllProjectFramesGroupedByHost(_doc, out _allFramesInProject, out _allFrameHostsInProjectEvenNotFramed);
            var toolBic = GLOBAL_STATE.GetBuiltinCategoryOfTool();
            // Unframed hosts are kept only when they belong to the built-in category that
            // GLOBAL_STATE reports for the tool.
            _allFrameHostsInProjectEvenNotFramed = _allFrameHostsInProjectEvenNotFramed.Where(x => x.IsElementOfCategory(toolBic)).ToList();
        }

        protected virtual void InitAllElementsAndHostWithElementsPairs()
        {
            ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrames"));
            // Reading AllFramesInProject here may run InitAllFrames first, so frames are always
            // collected before their elements.
            _allFrameElementsInProject = AllProjectFrames.GetAllElemets(AllFramesInProject, _doc, out _allFramesElementsByHost).Cast<Element>().ToList();
        }

        protected virtual List<Tuple<FramingHost, List<Part>>> InitFrameHostsAndParts()
        {
            ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameAssemblyParts"));
            return AllProjectFrames.GetFramePartsByHost(AllFramesElementsByHost.Select(x => x.Item1), _doc);
        }
    }

    /// <summary>
    /// Limits the cache to the single frame of the given manager; the base parts and details
    /// collectors still run against these single-frame results.
    /// </summary>
    public class NumberingSetupSingleFrame : NumberingSetupFramesCache
    {
        private readonly Framing.WallFramingManager _frameManager;

        public NumberingSetupSingleFrame(Framing.WallFramingManager frameManager) : base(frameManager.FrameHost.Document)
        {
            this._frameManager = frameManager;
        }

        protected override void InitAllFrames()
        {
            // The project frame list and the grouped list each hold just this manager's frame.
            _allFramesInProject = new List<TotalFrame>() { _frameManager.Frame };
            _allFramesByHost = new List<WallAndFrames>() { WallAndFrames.Get(_frameManager) };
            _allFrameHostsInProjectEvenNotFramed = new List<Element>();
            // Applies the same tool-category rule as the base to the frame's one direct host.
            if (_frameManager.FrameHost.DirectFrameHost.IsElementOfCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool()))
                _allFrameHostsInProjectEvenNotFramed.Add(_frameManager.FrameHost.DirectFrameHost);
        }

        protected override void InitAllElementsAndHostWithElementsPairs()
        {
            var allFrameBeams = _frameManager.Frame.GetAllFrameBeams(_doc, true, false);
            _allFrameElementsInProject = allFrameBeams.Cast<Element>().ToList();
            // Pairs the manager's frame host with all its beams, which is the only host the parts
            // stage will then search.
            _allFramesElementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>>() { new Tuple<FramingHost, List<FamilyInstance>>(_frameManager.FrameHost, allFrameBeams) };
        }
    }
}
