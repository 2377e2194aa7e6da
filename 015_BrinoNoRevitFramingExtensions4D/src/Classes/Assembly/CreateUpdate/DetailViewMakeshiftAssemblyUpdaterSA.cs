using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using BrinoNo.Revit.FramingExtensions4D.Frame.Layers;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    /// <summary>
    /// Makes the detail views a smart assembly configuration sets out for an assembly instance:
    /// views of its members, facing as the assembly does, named after its type and kept as views
    /// of the main element set for them; then dimensions them.
    /// </summary>
    public class DetailViewMakeshiftAssemblyUpdaterSA
    {
        private readonly DefaultWorkShopmanager _configuration;
        private readonly UIDocument _uiDoc;
        private readonly Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> _createDimensionsCallBack;
        private Element _mainElement;

        public DetailViewMakeshiftAssemblyUpdaterSA(DefaultWorkShopmanager configuration, UIDocument uiDoc,
            Action<DefaultWorkShopmanager, List<Element>, Element, List<View>, AssemblyInstance, bool, bool> createDimensionsCallBack)
        {
            _configuration = configuration;
            _uiDoc = uiDoc;
            _createDimensionsCallBack = createDimensionsCallBack;
        }

        /// <summary>
        /// The element the views made next are kept as views of.
        /// </summary>
        public void SetMainElementForLinkBetweenViewAndElement(Element mainElement)
        {
            _mainElement = mainElement;
        }

        /// <summary>
        /// Adds to each assembly the configured views it has not got yet and dimensions its views.
        /// Needs an open transaction; Cancelled when the user stops the progress.
        /// </summary>
        public Result UpdateVirtualAssemblies(List<AssemblyInstance> assemblies)
        {
            foreach (var assembly in assemblies.Where(x => x != null))
            {
                var main = _mainElement ?? assembly;
                var views = GetAllViewsOfHost(main, false);
                var isUpdate = views.Any();
                var members = assembly.GetMemberIds().Select(assembly.Document.GetElement).Where(x => x != null).ToList();
                var orientation = new FramingHost(assembly) { Fv = AssemblyViewTypeUtiltes.GetAssemblyVectors(assembly.GetTransform()) };
                var existing = views.Select(x => x.Id).ToList();
                new DetailViewMakeshiftAssemblyUpdater(_uiDoc, _configuration, created => created.ForEach(x => DetailViewMakeshiftAssemblyUtils.LinkViewToHost(x, main)))
                    .CreateSmartViews(ref views, _configuration.AssemblyViewsConfig, members.Select(x => new FramingHost(x)).ToList(),
                        new Dictionary<FrameLayerType, List<TotalFrame>>(), false, assembly.AssemblyTypeName, orientation, null);
                foreach (var view in views)
                {
                    var item = _configuration.AssemblyViewsConfig.GetViewParameters(view);
                    if (item != null)
                    {
                        new AssemblyViewRotater(item.AssemblieViewType, item).RotateViewSection(view, _configuration.AssemblyViewsConfig, new AssemblyData(assembly), existing.Contains(view.Id), false);
                    }
                }
                _createDimensionsCallBack?.Invoke(_configuration, members, main, views, assembly, isUpdate,
                    _configuration.AssemblyViewsConfig.CreateDetailViewsOnlyForPrimaryAssembly);
                if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
                    return Result.Cancelled;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// The detail views kept as views of the element, with its own assembly views when
        /// includeAssemblyViews is set.
        /// </summary>
        public List<View> GetAllViewsOfHost(Element host, bool includeAssemblyViews)
        {
            var views = DetailViewMakeshiftAssemblyUtils.GetHostViews(host);
            if (includeAssemblyViews && host is AssemblyInstance assembly)
                views.AddRange(CollectorUtils.GetAllAssemblyViews(assembly).Where(x => views.All(y => y.Id != x.Id)));
            return views;
        }
    }
}
