/*
 * Describes one view of a smart view configuration, adding the free-view, tagging and rotation
 * flags to the assembly view settings it extends. It sorts itself into detail view, sheet or
 * schedule by the Revit view type its assembly view type maps to.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// One view a smart view configuration makes for an element.
    /// </summary>
    public class SmartViewConfigItem : AssemblyViewConfigItem
    {
        public SmartViewConfigItem()
        {
        }

        public SmartViewConfigItem(RevitAssemblyViewType viewType, bool createFreeView, string viewName)
        {
            AssemblieViewType = viewType;
            CreateFreeView = createFreeView;
            ViewName = viewName;
        }

        /// <summary>
        /// The view stands on its own, outside any assembly, and is kept when the views are
        /// updated.
        /// </summary>
        public bool CreateFreeView { get; set; }

        public bool TagOtherCategories { get; set; }

        public bool RotateSlopedElements { get; set; }

        /// <summary>
        /// The list is set before the check because the check looks the chosen entry up in it,
        /// first by id, then by name. A null list becomes empty, so the check finds nothing, and
        /// its mismatch result is dropped.
        /// </summary>
        public void SetAllTaggingTemplates(List<GuidAndName> allTemplates)
        {
            TaggingTemplate.AllTemplates = allTemplates ?? new List<GuidAndName>();
            TaggingTemplate.SetAndCheckIfTagFamilyIdMismatchOnDocument();
        }

        /// <summary>
        /// Drawing sheets and schedules keep their own kind; every other Revit view type, such as a
        /// section, plan or 3D view, counts as a detail view.
        /// </summary>
        public WorkshopViewType GetWorkshopViewType()
        {
            switch (GetRevitViewType(AssemblieViewType))
            {
                case ViewType.DrawingSheet: return WorkshopViewType.Sheet;
                case ViewType.Schedule: return WorkshopViewType.Schedule;
                default: return WorkshopViewType.DetailView;
            }
        }

        /// <summary>
        /// True only for a free view of the asked kind; an item with CreateFreeView false gives
        /// false for every kind.
        /// </summary>
        public bool IsCreateViewOrCreateFreeView(WorkshopViewType viewType)
        {
            return CreateFreeView && GetWorkshopViewType() == viewType;
        }
    }
}
