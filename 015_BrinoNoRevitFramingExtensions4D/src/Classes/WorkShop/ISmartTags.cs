/*
 * Declares the contract for adding smart tags to a host's views, driven by a view configuration.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public interface ISmartTags
    {
        void AddSmartTagsFromViewConfig(List<View> allViewsOfHost, IViewConfig viewConfig, Transaction tr, UIApplication uiApp = null,
            List<Element> elsToTag = null, List<Element> elsForParts = null);
    }
}
