using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.SmartViews;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Frame.Layers;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Makes the views a configuration sets out for elements that are not in an assembly: each
    /// view oriented by the elements' main vectors, cropped around them, named, given its type and
    /// template, isolating them, and keeping on itself the view settings it was made with.
    /// </summary>
    public class DetailViewMakeshiftAssemblyUpdater
    {
        /// <summary>
        /// Room left around the elements in crops and section boxes, in feet.
        /// </summary>
        private const double CropMargin = 1.0;

        private const int NameTries = 100;

        private readonly UIDocument _uiDoc;
        private readonly Action<List<View>> _viewsCreatedCallBack;

        public DetailViewMakeshiftAssemblyUpdater(UIDocument uiDoc, IWorkShopmanager workshopConfiguration, Action<List<View>> viewsCreatedCallBack)
        {
            _uiDoc = uiDoc;
            _viewsCreatedCallBack = viewsCreatedCallBack;
        }

        /// <summary>
        /// Adds to the views one view for each configured model view the list does not hold yet.
        /// The views show the hosts, face them as stackViewHost (else the first host) is oriented
        /// and are named after viewsName (else the first host's mark). Needs an open transaction.
        /// </summary>
        public void CreateSmartViews(ref List<View> views, SmartViewConfig config, List<FramingHost> hosts,
            Dictionary<FrameLayerType, List<TotalFrame>> frameLayers, bool forStackElements, string viewsName,
            FramingHost stackViewHost, Transaction tr)
        {
            var orientationHost = stackViewHost ?? hosts.FirstOrDefault();
            if (orientationHost == null)
            {
                return;
            }
            var elements = hosts.Select(x => x.DirectFrameHost).ToList();
            var existing = views;
            var created = new List<View>();
            foreach (var item in config.AssemblyViewConfigItems.Where(x => x.GetWorkshopViewType() == WorkshopViewType.DetailView))
            {
                if (existing.Any(x => UniqueComparer.IsEqual(item, x)))
                {
                    continue;
                }
                var view = CreateView(item, orientationHost, elements);
                if (view == null)
                {
                    continue;
                }
                ParameterUtilsAc.SetParameterValue(view.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE), config.CropRegionVisible);
                var template = item.ViewTemplate.GetTemplate(_uiDoc.Document);
                if (template != null)
                {
                    view.ViewTemplateId = template.Id;
                }
                new SmartViewInfo<SmartViewConfigItem>(item).PersistOn(view);
                SetViewNameWithTryCounter(config.DetailViewNameSettings, orientationHost.DirectFrameHost, item, view, viewsName);
                IsolateElementLogic.DoIsolationLogic(view, config, elements);
                created.Add(view);
            }
            views.AddRange(created);
            _viewsCreatedCallBack?.Invoke(created);
        }

        /// <summary>
        /// Names the view "&lt;name&gt;&lt;separator&gt;&lt;view name&gt;", the name being the one given, else
        /// the host's mark, else its id; a taken name gets " (1)", " (2)"... False when no free
        /// name was found.
        /// </summary>
        public bool SetViewNameWithTryCounter(ViewNameSettings nameSettings, Element host, SmartViewConfigItem viewConfig, View view, string name)
        {
            var baseName = !string.IsNullOrEmpty(name) ? name : ParameterUtilsAc.GetMark(host);
            if (string.IsNullOrEmpty(baseName))
            {
                baseName = host.Id.IntegerValue.ToString();
            }
            var wanted = baseName + (nameSettings ?? new ViewNameSettings()).Separator + viewConfig.ViewName;
            for (int i = 0; i < NameTries; i++)
            {
                var candidate = i == 0 ? wanted : wanted + " (" + i + ")";
                if (view.Name == candidate)
                {
                    return true;
                }
                try
                {
                    view.Name = candidate;
                    return true;
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Fits the crop box around the host element, in the box's own orientation, with a margin
        /// on every side.
        /// </summary>
        public static void CopyCropSettingsFrom(FramingHost host, SmartViewConfigItem viewConfig, BoundingBoxXYZ cropBox)
        {
            FitAround(cropBox, new List<Element> { host.DirectFrameHost }, viewConfig.AssemblieViewType == RevitAssemblyViewType.Section);
        }

        /// <summary>
        /// Fits the section boxes of the configured 3D section views around the host again.
        /// </summary>
        public static void UpdateSmartViewSectionBoxSizePositionAndRotation(List<View> views, IWorkShopmanager configuration,
            SmartViewConfig config, FramingHost host)
        {
            foreach (var view in views.OfType<View3D>())
            {
                if (config.GetViewConfigItem(view)?.AssemblieViewType == RevitAssemblyViewType.Section3D)
                {
                    view.SetSectionBox(WorldBox(new List<Element> { host.DirectFrameHost }));
                }
            }
        }

        private View CreateView(SmartViewConfigItem item, FramingHost host, List<Element> elements)
        {
            var doc = _uiDoc.Document;
            var revitViewType = AssemblyViewConfigItem.GetRevitViewType(item.AssemblieViewType);
            if (revitViewType == ViewType.ThreeD)
            {
                var type3D = item.ViewTypeTemplate.GetViewFamilyType(doc, ViewFamily.ThreeDimensional);
                if (type3D == null)
                {
                    return null;
                }
                var view3D = View3D.CreateIsometric(doc, type3D.Id);
                if (item.AssemblieViewType == RevitAssemblyViewType.Section3D)
                {
                    view3D.SetSectionBox(WorldBox(elements));
                }
                Crop(view3D, elements);
                return view3D;
            }

            var vectors = GetVectors(host);
            var level = revitViewType == ViewType.FloorPlan ? GetLevel(elements.First()) : null;
            var planType = level == null ? null : item.ViewTypeTemplate.GetViewFamilyType(doc, ViewFamily.FloorPlan);
            if (planType != null)
            {
                var plan = ViewPlan.Create(doc, planType.Id, level.Id);
                Crop(plan, elements);
                return plan;
            }

            var sectionType = item.ViewTypeTemplate.GetViewFamilyType(doc, ViewFamily.Section);
            if (sectionType == null)
            {
                return null;
            }
            var orientation = GetOrientation(item.AssemblieViewType, vectors);
            var box = new BoundingBoxXYZ { Transform = Frame(Center(elements), orientation[0], orientation[1], orientation[2]) };
            FitAround(box, elements, item.AssemblieViewType == RevitAssemblyViewType.Section);
            return ViewSection.CreateSection(doc, sectionType.Id, box);
        }

        /// <summary>
        /// Crops the view around the elements as the view sees them.
        /// </summary>
        private static void Crop(View view, List<Element> elements)
        {
            var box = view.CropBox;
            box.Transform = Frame(view.Origin, view.RightDirection, view.UpDirection, view.ViewDirection);
            FitAround(box, elements, false);
            view.CropBox = box;
            view.CropBoxActive = true;
        }

        /// <summary>
        /// Right, up and view direction (towards the viewer) of a view of the kind: elevations look
        /// at the front, back, sides, top or bottom of the host; a section cuts across its length.
        /// </summary>
        public static XYZ[] GetOrientation(RevitAssemblyViewType viewType, FrameVectors v)
        {
            if (viewType == RevitAssemblyViewType.ElevationTop || AssemblyViewConfigItem.GetRevitViewType(viewType) == ViewType.FloorPlan)
            {
                return new[] { v.LeftToRight, v.Normal.Negate(), v.BottomToTop };
            }
            switch (viewType)
            {
                case RevitAssemblyViewType.ElevationBack: return new[] { v.LeftToRight.Negate(), v.BottomToTop, v.Normal.Negate() };
                case RevitAssemblyViewType.ElevationLeft: return new[] { v.Normal, v.BottomToTop, v.LeftToRight.Negate() };
                case RevitAssemblyViewType.ElevationRight:
                case RevitAssemblyViewType.Section: return new[] { v.Normal.Negate(), v.BottomToTop, v.LeftToRight };
                case RevitAssemblyViewType.ElevationBottom: return new[] { v.LeftToRight, v.Normal, v.BottomToTop.Negate() };
                default: return new[] { v.LeftToRight, v.BottomToTop, v.Normal };
            }
        }

        /// <summary>
        /// The host's main vectors; a host without usable ones is seen from the south with X to
        /// the right.
        /// </summary>
        private static FrameVectors GetVectors(FramingHost host)
        {
            var v = host.Fv;
            if (v == null || v.Normal == null || v.LeftToRight == null || v.Normal.IsZeroLength() || v.LeftToRight.IsZeroLength())
            {
                return new FrameVectors(BrinoNo.GeometryAnalyzer.ValueObjects.FrameVectorBase.Create(XYZ.BasisY.Negate(), XYZ.BasisX, XYZ.BasisZ));
            }
            return v;
        }

        private static Level GetLevel(Element element)
        {
            var levels = new FilteredElementCollector(element.Document).OfClass(typeof(Level)).Cast<Level>().ToList();
            return element.Document.GetElement(element.LevelId) as Level
                ?? levels.Where(x => x.ProjectElevation <= Center(new List<Element> { element }).Z).OrderBy(x => x.ProjectElevation).LastOrDefault()
                ?? levels.OrderBy(x => x.ProjectElevation).FirstOrDefault();
        }

        private static Transform Frame(XYZ origin, XYZ right, XYZ up, XYZ viewDirection)
        {
            var frame = Transform.Identity;
            frame.Origin = origin;
            frame.BasisX = right.Normalize();
            frame.BasisY = up.Normalize();
            frame.BasisZ = viewDirection.Normalize();
            return frame;
        }

        private static List<XYZ> Corners(List<Element> elements)
        {
            return elements.Select(x => x.get_BoundingBox(null)).Where(x => x != null)
                .SelectMany(b => new[] { b.Min.X, b.Max.X }.SelectMany(x => new[] { b.Min.Y, b.Max.Y }
                    .SelectMany(y => new[] { b.Min.Z, b.Max.Z }.Select(z => new XYZ(x, y, z))))).ToList();
        }

        private static XYZ Center(List<Element> elements)
        {
            var corners = Corners(elements);
            return corners.Count == 0 ? XYZ.Zero : new XYZ(corners.Average(x => x.X), corners.Average(x => x.Y), corners.Average(x => x.Z));
        }

        /// <summary>
        /// The box's extents in its own coordinates around the elements, with the margin; a cut
        /// keeps the near side at the box's origin.
        /// </summary>
        private static void FitAround(BoundingBoxXYZ box, List<Element> elements, bool cut)
        {
            var local = Corners(elements).Select(x => box.Transform.Inverse.OfPoint(x)).ToList();
            if (local.Count == 0)
            {
                return;
            }
            box.Min = new XYZ(local.Min(x => x.X) - CropMargin, local.Min(x => x.Y) - CropMargin, local.Min(x => x.Z) - CropMargin);
            box.Max = new XYZ(local.Max(x => x.X) + CropMargin, local.Max(x => x.Y) + CropMargin, cut ? 0 : local.Max(x => x.Z) + CropMargin);
        }

        private static BoundingBoxXYZ WorldBox(List<Element> elements)
        {
            var box = new BoundingBoxXYZ();
            FitAround(box, elements, false);
            return box;
        }
    }
}
